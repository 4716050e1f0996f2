/*
 * Caches per-plugin start settings in start_settings: a raw JSON string, update and expiry times,
 * a settings version and two hash-time ints.
 */
using System;
using SQLite;

namespace Fenrolix.Models
{
    [Table("start_settings")]
    public class StartSettings
    {
        [PrimaryKey, AutoIncrement, Column("id")]
        public uint Id { get; set; }

        /// <summary>
        /// FormMode maps to the plugin column, and its unique index allows one row per value, so a
        /// second insert for the same value fails.
        /// </summary>
        [Indexed(Name = "idx_plugin", Order = 0, Unique = true)]
        [Column("plugin")]
        public int FormMode { get; set; }
        
        [Column("json_data")]
        public string JsonString { get; set; }

        [Column("updated")]
        public DateTime Updated { get; set; }

        [Column("valid_till")]
        public DateTime ValidTill { get; set; }

        [Column("settings_version")]
        public int SettingsVersion { get; set; }
        
        [Column("list_sites_hash_time")]
        public int ListSitesHashTime { get; set; }

        [Column("prepare_request_hash_time")]
        public int PrepareRequestHashTime { get; set; }
    }
}

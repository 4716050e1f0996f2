/*
 * Records per-plugin update time, expiry and sites-settings version in start_sites_settings; the
 * unique index on the plugin column, filled from FormMode, allows one row per value.
 */
using System;
using SQLite;

namespace Fenrolix.Models
{
    [Table("start_sites_settings")]
	public class StartSitesSettings
    {
        [PrimaryKey, AutoIncrement, Column("id")]
        public uint Id { get; set; }

        [Indexed(Name = "idx_plugin", Order = 0, Unique = true)]
        [Column("plugin")]
        public int FormMode { get; set; }
        
        [Column("updated")]
        public DateTime Updated { get; set; }

        [Column("valid_till")]
        public DateTime ValidTill { get; set; }

        [Column("settings_sites_version")]
        public int SettingsSitesVersion { get; set; }
    }
}

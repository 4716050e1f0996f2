/*
 * Links a plugin id to a filter name in the filter_plugin table, with an index on each for lookups
 * either way; Valid starts true.
 */
using SQLite;

namespace Fenrolix.Models.SitesModels
{
    [Table("filter_plugin")]
    public class FilterPlugin
    {
        [PrimaryKey, AutoIncrement, Column("id")]
        public int Id { get; set; }

        [Indexed]
        [Column("id_plugin")]
        public int IdPlugin { get; set; }

        [Column("filter_name")]
        [Indexed]
        public string FilterName { get; set; }

        [Column("valid")]
        [Indexed]
        public bool Valid { get; set; } = true;
    }
}

/*
 * Stores one filter value per site in site_filter: name, value, include flag and country, indexed
 * together in that order but not unique, so equal rows can coexist; Valid starts true.
 */
using Newtonsoft.Json;
using SQLite;

namespace Fenrolix.Models.SitesModels
{
    [Table("site_filter")]
    public class SiteFilter : SiteBase
    {
        [Indexed(Name = "filter_index", Order = 1)]
        [Column("filter_name")]
        public string FilterName { get; set; }

        [Indexed(Name = "filter_index", Order = 2)]
        [Column("value")]
        public string Value { get; set; }

        [Indexed(Name = "filter_index", Order = 3)]
        [Column("is_include")]
        public bool IsInclude { get; set; }

        [Indexed(Name = "filter_index", Order = 4)]
        [Column("country")]
        public string Country { get; set; }

        [Column("valid")]
        [Indexed]
        public bool Valid { get; set; } = true;
    }
}

/*
 * Base record keyed by plugin id, site name and type id, with an auto-increment row id and a
 * composite index on plugin and type.
 */
using Newtonsoft.Json;
using Fenrolix.Extensions;
using SQLite;

namespace Fenrolix.Models.SitesModels
{
    public class SiteBase
    {
        [PrimaryKey, Column("id"), AutoIncrement]
        public int Id { get; set; }

        [Indexed(Name = "ids_site_type", Order = 1)]
        [Column("id_plugin")]
        [JsonProperty("id_plugin")]
        public int IdPlugin { get; set; }

        [JsonProperty("site_name")]
        [Column("site_name")]
        public string SiteName { get; set; }

        [Indexed(Name = "ids_site_type", Order = 2)]
        [Column("id_type")]
        [JsonProperty("id_type")]
        public int IdType { get; set; }

        [Indexed]
        [Column("id_site")]
        [JsonIgnore]
        public string IdSite { get; set; }

        /// <summary>
        /// IdSite is not read from JSON, so it stays unset until this runs; call it after the three
        /// parts are set. They join with no separator: 12, "ab" and 3 give "12ab3".
        /// </summary>
        public void CreateId()
        {
            IdSite = $"{IdPlugin}{SiteName}{IdType}";
        }
    }
}

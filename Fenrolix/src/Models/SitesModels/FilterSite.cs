/*
 * Carries a site's filters from JSON: FilterSite adds to SiteBase a list read from the src key,
 * and each FilterElement gives a filter name, content, include flag, value list, operand and
 * country.
 */
using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;

namespace Fenrolix.Models.SitesModels
{
    public class FilterSite : SiteBase
    {

        [JsonProperty("src")]
        public List<FilterElement> FilterList { get; set; }
    }
    public class FilterElement
    {

        [JsonProperty("name")]
        public string FilterName { get; set; }

        [JsonProperty("content")]
        public string FilterContent { get; set; }

        [JsonProperty("is_include")]
        public bool IsInclude { get; set; }

        [JsonProperty("list")]
        public List<string> FilterList { get; set; }

        [JsonProperty("operand")]
        public string Operand { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

    }
}

/*
 * Payload of the site settings response: per-site settings, script options, scripts, site filters
 * with their referenced filter definitions, plain-string filter names for the plugin, and a
 * version number for the server scripts.
 */
using System.Collections.Generic;
using Fenrolix.Models.SitesModels;
using Newtonsoft.Json;
namespace Fenrolix.Models.Response
{
    /// <summary>
    /// ответ при запросе на получение настроек
    /// </summary>
    public class SettingsSitesResponse : BaseResponseData
    {
        [JsonProperty("settings")]
        public List<SiteSettings> SitesSettingsList { get; set; }

        [JsonProperty("options")]
        public List<ScriptOptions> OptionsList { get; set; }

        [JsonProperty("scripts")]
        public List<Script> ScriptList { get; set; }

        /// <summary>
        /// Server version of this scripts(empty for plugin users)
        /// </summary>
        [JsonProperty("plugin_data_version")]
        public int SettingsSitesVersion { get; set; }

        [JsonProperty("filters")]
        public List<FilterSite> FiltersSiteList { get; set; }

        [JsonProperty("filter_refs")]
        public List<Filter> FiltersList { get; set; }

        [JsonProperty("filter_plugin")]
        public List<string> FiltersForPlugin { get; set; }
    }
}

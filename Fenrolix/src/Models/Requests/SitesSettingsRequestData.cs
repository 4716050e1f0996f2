/*
 * Request for one plugin's site settings, sending the plugin id, the plugin data version and the
 * flag serialized as dont_use_class.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.Requests
{
    public class SitesSettingsRequestData : BaseRequestData
    {
        [JsonProperty("plugin_data_version")]
        public int PluginDataVersion { get; set; }

        [JsonProperty("id_plugin")]
        public int IdPlugin { get; set; }

        [JsonProperty("dont_use_class")]
        public bool DontUseClassJs { get; set; }
    }
}

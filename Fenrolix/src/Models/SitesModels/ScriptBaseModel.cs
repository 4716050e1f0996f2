/*
 * Shared shape for script-like records: the SiteBase keys plus name, order, weight, parent, script
 * text and a platform, device and country scope.
 */
using Newtonsoft.Json;
using SQLite;

namespace Fenrolix.Models.SitesModels
{
    public class ScriptBaseModel : SiteBase
    {
        [Indexed]
        [Column("name")]
        [JsonProperty("name")]
        public string Name { get; set; }

        [Column("order")]
        [JsonProperty("order")]
        public int Order { get; set; }

        [Column("weight")]
        [JsonProperty("weight")]
        public int Weight { get; set; }

        [Column("parent")]
        [JsonProperty("parent")]
        public string Parent { get; set; }

        /// <summary>
        /// Text is stored under the src column and read from the src JSON key.
        /// </summary>
        [Column("src")]
        [JsonProperty("src")]
        public string Text { get; set; }

        [Column("valid")]
        [Indexed]
        public bool Valid { get; set; } = true;

        /// <summary>
        /// Platform, device and country form one composite index in that order; each starts as
        /// "Any", which stays when the JSON omits the key.
        /// </summary>
        [Indexed(Name = "ids_script_type", Order = 1)]
        [Column("platform_type")]
        [JsonProperty("platform_type")]
        public string PlatformType { get; set; } = "Any";

        [Indexed(Name = "ids_script_type", Order = 2)]
        [Column("device_type")]
        [JsonProperty("device_type")]
        public string DeviceType { get; set; } = "Any";

        [Indexed(Name = "ids_script_type", Order = 3)]
        [Column("country")]
        [JsonProperty("country")]
        public string Country { get; set; } = "Any";
    }
}

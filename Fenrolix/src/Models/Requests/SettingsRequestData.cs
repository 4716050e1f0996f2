/*
 * Settings request that sends CurrentDate as an integer under the last update key.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.Requests
{
    public class SettingsRequestData : BaseRequestData
    {
        [JsonProperty("last_update_datetime ")]
        public int CurrentDate { get; set; }
    }
}

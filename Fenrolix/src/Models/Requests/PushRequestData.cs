/*
 * Request body carrying the device's iOS push token alongside the base request fields.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.Requests
{
    public class PushRequestData : BaseRequestData
    {
        [JsonProperty("ios_push_token")]
        public string IosPushToken { get; set; }
    }
}

/*
 * Sign-in request carrying device information and a referrer string; unlike RateRequestData, it
 * does not fill DeviceInfo on its own.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.Requests
{
    public class SignInRequestData : BaseRequestData
    {
        [JsonProperty("device_info")]
        public DeviceInfo DeviceInfo { get; set; }

        [JsonProperty("referrer_info")]
        public string ReferrerInfo { get; set; }
    }
}

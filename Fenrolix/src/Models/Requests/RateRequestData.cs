/*
 * Rating request that fills DeviceInfo at construction by resolving IDeviceHelper from
 * SafeServiceContainer. The helper must therefore be registered before any instance is created,
 * including through JSON deserialization.
 */
using Newtonsoft.Json;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;

namespace Fenrolix.Models.Requests
{
    public class RateRequestData : BaseRequestData
    {
        public RateRequestData()
        {
            var deviceHelper = SafeServiceContainer.Resolve<IDeviceHelper>();
            DeviceInfo = deviceHelper.GetDeviceInfo();
        }

        [JsonProperty("device_info")]
        public DeviceInfo DeviceInfo { get; set; }

        [JsonProperty("action")]
        public int Action { get; set; }

        [JsonProperty("rate")]
        public int Rate { get; set; }

        [JsonProperty("type")]
        public int Type { get; set; }
    }
}

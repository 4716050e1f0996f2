/*
 * Base for statistics requests: every constructor call resolves IDeviceHelper from
 * SafeServiceContainer and stores its device info, so each derived request also gets it.
 * StatisticsName is sent under statistic_name.
 */
using Newtonsoft.Json;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;

namespace Fenrolix.Models.Requests.StatisticsModels
{
    public class BaseStatisticsRequestData : BaseRequestData
    {
        public BaseStatisticsRequestData()
        {
            var deviceHelper = SafeServiceContainer.Resolve<IDeviceHelper>();
            DeviceInfo = deviceHelper.GetDeviceInfo();
        }

        [JsonProperty("device_info")]
        public DeviceInfo DeviceInfo { get; set; }

        [JsonProperty("statistic_name")]
        public string StatisticsName { get; set; }
    }
}

/*
 * Statistics request that adds a referrer string; device info comes from the base constructor.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.Requests.StatisticsModels
{
    public class ReferrerStatisticsRequestData : BaseStatisticsRequestData
    {
        [JsonProperty("referrer_info")]
        public string ReferrerInfo { get; set; }
    }
}

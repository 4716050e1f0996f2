/*
 * Share statistics request whose ShareAppInfo property is a plain string. The ShareAppInfo class
 * beside it holds the app name, two success flags and a form type as separate JSON fields.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.Requests.StatisticsModels
{
    public class ShareStatisticsRequestData : BaseStatisticsRequestData
    {
        [JsonProperty("share_app_info")]
        public string ShareAppInfo { get; set; }
    }

    public class ShareAppInfo
    {
        [JsonProperty("app_name")]
        public string AppName { get; set; }

        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("support_success_info")]
        public bool SupportSuccessInfo { get; set; }

        [JsonProperty("form_type")]
        public int FormType { get; set; }
    }
}

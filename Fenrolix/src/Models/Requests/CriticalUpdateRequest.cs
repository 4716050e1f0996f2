/*
 * Request body that adds a list of UpdateData entries and a dont_use_class flag to the common
 * device and build fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenrolix.Models.Requests
{
    public class CriticalUpdateRequest : BaseRequestData
    {
        [JsonProperty("update_data")]
        public List<UpdateData> UpdateData { get; set; }

        [JsonProperty("dont_use_class")]
        public bool DontUseClassJs { get; set; }
    }
}

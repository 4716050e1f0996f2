/*
 * Generic response whose payload is read from "data". NeedUpdate and IsUpdatedFromServer have no
 * JsonProperty, so they serialize under their own property names.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.Response
{
    public class BaseResponse<T> : Response
    {
        [JsonProperty("data")]
        public T Data { get; set; }

        public bool NeedUpdate { get; set; }

        public bool IsUpdatedFromServer { get; set; }
    }
}

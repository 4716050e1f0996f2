/*
 * A message parsed from JSON with an integer action code, an integer timeout, and free-text info
 * and parameter strings.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models
{
    public class JavascriptCallback
    {
        [JsonProperty("action")]
        public int Action { get; set; }

        [JsonProperty("timeout")]
        public int Timeout { get; set; }

        [JsonProperty("info")]
        public string Info { get; set; }

        [JsonProperty("parameter")]
        public string Parameter { get; set; }
    }
}

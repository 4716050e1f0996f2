/*
 * JSON model that carries only an integer id.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models
{
    public class Options
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}

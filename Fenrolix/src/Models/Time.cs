/*
 * A JSON id and title pair whose ToString returns the title, or null if it is unset.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models
{
    public class Time
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }
}

/*
 * Id and title pair read from JSON, which shows as its title wherever it is turned into text.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models
{
    public class CarType
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Returns null when Title was never set.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}

/*
 * Id and title pair read from JSON, which shows as its title whenever it is converted to a string.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models
{
    public class DriversAge
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Returns null if Title was never set.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}

/*
 * Base for trip legs, holding the date as an unparsed JSON string.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.TripInfo
{
    public class BaseTripInfo
    {
        [JsonProperty("date")]
        public string Date { get; set; }
    }
}

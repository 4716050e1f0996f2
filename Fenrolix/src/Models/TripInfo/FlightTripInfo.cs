/*
 * Describes a flight leg: origin and destination text, each with an optional airport id and
 * location details, plus a time id.
 */
using Newtonsoft.Json;
using Fenrolix.Models.LocationModels;

namespace Fenrolix.Models.TripInfo
{
    public class FlightTripInfo : BaseTripInfo
    {
        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("id_from_airport")]
        public int? IdFromAirport { get; set; }

        [JsonProperty("from_location_info")]
        public LocationInfo FromLocationInfo { get; set; }

        [JsonProperty("to")]
        public string To { get; set; }

        [JsonProperty("id_to_airport")]
        public int? IdToAirport { get; set; }

        [JsonProperty("to_location_info")]
        public LocationInfo ToLocationInfo { get; set; }

        /// <summary>
        /// Starts at 1, so JSON without id_time yields 1 instead of the int default 0.
        /// </summary>
        [JsonProperty("id_time")]
        public int IdTime { get; set; } = 1;
    }
}

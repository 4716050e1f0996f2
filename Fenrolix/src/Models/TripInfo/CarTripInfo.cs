/*
 * Adds to the base date a location text, optional airport and city ids, a time id that reads 0
 * when the JSON omits it, and location details.
 */
using Newtonsoft.Json;
using Fenrolix.Models.LocationModels;

namespace Fenrolix.Models.TripInfo
{
    public class CarTripInfo : BaseTripInfo
    {
        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("id_location_airport")]
        public int? IdLocationAirport { get; set; }

        [JsonProperty("id_location_city")]
        public int? IdLocationCity { get; set; }

        [JsonProperty("id_time")]
        public int IdTime { get; set; }

        [JsonProperty("location_info")]
        public LocationInfo LocationInfo { get; set; }
    }
}

/*
 * Adds to the base date a location text, optional airport and city ids and location details;
 * unlike CarTripInfo it carries no time id.
 */
using Newtonsoft.Json;
using Fenrolix.Models.LocationModels;

namespace Fenrolix.Models.TripInfo
{
    public class PackageTripInfo : BaseTripInfo
    {
        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("id_location_airport")]
        public int? IdLocationAirport { get; set; }

        [JsonProperty("id_location_city")]
        public int? IdLocationCity { get; set; }

        [JsonProperty("location_info")]
        public LocationInfo LocationInfo { get; set; }
    }
}

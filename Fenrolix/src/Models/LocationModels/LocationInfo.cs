/*
 * Location fields exchanged as JSON, holding state, country, airport and city codes and names as
 * strings. Every property starts as an empty string instead of null, so a freshly built instance
 * reports no data until a field is filled.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.LocationModels
{
    public class LocationInfo
    {
        [JsonProperty("state")]
        public string StateCode { get; set; } = string.Empty;

        [JsonProperty("state_name")]
        public string StateName { get; set; } = string.Empty;

        [JsonProperty("country")]
        public string CountryCode { get; set; } = string.Empty;

        [JsonProperty("country_name")]
        public string CountryName { get; set; } = string.Empty;

        [JsonProperty("airport")]
        public string Airport { get; set; } = string.Empty;

        [JsonProperty("airport_name")]
        public string AirportName { get; set; } = string.Empty;

        [JsonProperty("city")]
        public string City { get; set; } = string.Empty;

        /// <summary>
        /// Returns true when at least one field, StateName included, is non-empty, and false only
        /// when all are empty.
        /// </summary>
        public bool IsAnyPropertyNotEmpty()
        {
            // Any single filled field is enough: an instance with only City set returns true,
            // while a default instance returns false because every initializer is empty.
            return !string.IsNullOrEmpty(Airport)
                   || !string.IsNullOrEmpty(City)
                   || !string.IsNullOrEmpty(AirportName)
                   || !string.IsNullOrEmpty(CountryName)
                   || !string.IsNullOrEmpty(CountryCode)
                   || !string.IsNullOrEmpty(StateCode)
                   || !string.IsNullOrEmpty(StateName);
        }
    }
}

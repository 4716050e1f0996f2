/*
 * Data objects for airport and city records. They derive from Java.Lang.Object so Android APIs can
 * hold them, and they map JSON keys through Newtonsoft attributes.
 */
using Newtonsoft.Json;
using Fenrolix.Services.DataStore;
using System;

namespace Fenrolix.Droid.Models
{
    public class AirportJava : Java.Lang.Object
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("state_code")]
        public string StateCode { get; set; }

        [JsonProperty("found_by_code")]
        public bool FoundByCode { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        public override string ToString()
        {
            // With a code, the text is formatted as an airport; with a null or empty code, Name is
            // formatted as a city.
            return !string.IsNullOrEmpty(Code) ? AirportStore.FormatAirport(Code, Name, StateCode, CountryCode) : AirportStore.FormatCity(Name, StateCode, CountryCode);
        }
    }

    public class CityJava : Java.Lang.Object
    {
        /// <summary>
        /// City keys are camelCase except found_by_name, while airport keys are snake_case.
        /// </summary>
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("stateCode")]
        public string StateCode { get; set; }

        [JsonProperty("cityName")]
        public string CityName { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("found_by_name")]
        public bool FoundByName { get; set; }
    }
}

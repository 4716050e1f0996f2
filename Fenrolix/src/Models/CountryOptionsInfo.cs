/*
 * Settings for one country read from JSON: a country code, a default URL, a regular URL and an
 * affiliate URL, and a flag that marks the preferred country.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models
{
    public class CountryOptionsInfo
    {
        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("default_url")]
        public string DefaultUrl { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("preferred_country")]
        public bool PreferredCountry { get; set; }

        [JsonProperty("affiliate_url")]
        public string AffiliateUrl { get; set; }
    }
}

/*
 * Adds the site selection, affiliate URL and currency fields that the car, cruise, flight and
 * hotel searches share. PreferredCurrency is copied from Settings when the object is constructed,
 * not when it is serialized.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Fenrolix.Helpers;

namespace Fenrolix.Models.Requests
{
    public class BaseSearchRequestData : BaseRequestData
    {
        [JsonProperty("ids_db_site")]
        public List<int> IdsSite { get; set; }

        [JsonProperty("ids_site")]
        public List<string> IdsSettingsSite { get; set; }

        [JsonProperty("affiliate_url")]
        public string AffiliateUrl { get; set; }

        [JsonProperty("preferred_currency")]
        public string PreferredCurrency { get; set; } = Settings.PreferredCurrency;
    }
}

/*
 * Hotel search request with a location, check-in and check-out dates kept as strings, travellers,
 * room count, and optional airport or city ids and location info. It also carries an equality
 * check used to tell whether two searches match.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Fenrolix.Models.LocationModels;
using Fenrolix.Services;

namespace Fenrolix.Models.Requests
{
    public class HotelSearchRequestData : BaseSearchRequestData
    {

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("id_location_airport")]
        public int? IdLocationAirport { get; set; }

        [JsonProperty("id_location_city")]
        public int? IdLocationCity { get; set; }

        [JsonProperty("check_in_date")]
        public string CheckInDate { get; set; }

        [JsonProperty("location_info")]
        public LocationInfo LocationInfo { get; set; }

        [JsonProperty("check_out_date")]
        public string CheckOutDate { get; set; }

        /// <summary>
        /// обьект с путешественниками и их типов
        /// </summary>
        [JsonProperty("travellers")]
        public Dictionary<int, List<int>> Travellers { get; set; }

        [JsonProperty("room")]
        public int Rooms { get; set; }

        /// <summary>
        /// Location, the two date strings and Rooms are compared by value, and Travellers through
        /// Serialization.CompareSerializingObjectAsync. IdLocationAirport, IdLocationCity and
        /// LocationInfo are not compared, so searches that differ only there count as equal. A null
        /// argument returns false.
        /// </summary>
        public bool Equals(HotelSearchRequestData obj)
        {
            if (obj == null)
                return false;
            return Location == obj.Location &&
                   CheckInDate == obj.CheckInDate &&
                   CheckOutDate == obj.CheckOutDate &&
                   Rooms == obj.Rooms &&
                   Serialization.CompareSerializingObjectAsync(Travellers, obj.Travellers);
        }

    }
}

/*
 * Package search request combining trip origin and destination, a room count, class-of-service
 * ids, car type and driver age ids, and separate flight and hotel traveller maps, all serialized
 * to JSON alongside the base search fields. Its Equals overload decides whether two requests match
 * on the fields declared here.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenrolix.Models.TripInfo;
using Fenrolix.Services;

namespace Fenrolix.Models.Requests
{
    public class PackageSearchRequestData : BaseSearchRequestData
    {
        [JsonProperty("id_package_type")]
        public int IdPackageType { get; set; }

        [JsonProperty("origin")]
        public PackageTripInfo Origin { get; set; }

        [JsonProperty("destination")]
        public PackageTripInfo Destination { get; set; }

        [JsonProperty("room")]
        public int Rooms { get; set; }

        [JsonProperty("ids_class_of_service")]
        public List<int> IdsClassOfService { get; set; }

        [JsonProperty("id_car_type")]
        public int IdCarType { get; set; }

        [JsonProperty("id_driver_age")]
        public int IdDriversAge { get; set; }
       
        [JsonProperty("flight_travellers")]
        public Dictionary<int, List<int>> FlightTravellers { get; set; }

        [JsonProperty("hotel_travellers")]
        public Dictionary<int, List<int>> HotelTravelers { get; set; }

        public bool Equals(PackageSearchRequestData obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Nested and collection members are compared through
            // Serialization.CompareSerializingObjectAsync, while the integers are compared
            // directly. The && chain stops at the first mismatch, so the helper calls run first
            // and the integer checks run only after all of them pass.
            return  Serialization.CompareSerializingObjectAsync(HotelTravelers, obj.HotelTravelers) &&
                    Serialization.CompareSerializingObjectAsync(FlightTravellers, obj.FlightTravellers) &&
                    Serialization.CompareSerializingObjectAsync(IdsClassOfService, obj.IdsClassOfService) &&
                    Serialization.CompareSerializingObjectAsync(Origin, obj.Origin) &&
                    Serialization.CompareSerializingObjectAsync(Destination, obj.Destination) &&

                    IdPackageType == obj.IdPackageType &&
                    Rooms == obj.Rooms &&
                    IdCarType == obj.IdCarType &&
                    IdDriversAge == obj.IdDriversAge;
        }
    }
}

/*
 * Describes a car-rental search: pick-up and drop-off trip info, car type and driver-age ids, and
 * flags for optional extras. An Equals overload decides whether two searches match.
 */
using Newtonsoft.Json;
using Fenrolix.Models.TripInfo;
using Fenrolix.Services;
using Fenrolix.Helpers;

namespace Fenrolix.Models.Requests
{
    public class CarSearchRequestData : BaseSearchRequestData
    {
        [JsonProperty("pick_up")]
        public CarTripInfo PickUp { get; set; }

        [JsonProperty("drop_off")]
        public CarTripInfo DropOff { get; set; }

        [JsonProperty("id_car_type")]
        public int IdCarType { get; set; }

        [JsonProperty("id_driver_age")]
        public int IdDriversAge { get; set; }

        [JsonProperty("is_infant_seat")]
        public bool IsInfantSeat { get; set; }

        [JsonProperty("is_child_seat")]
        public bool IsChildSeat { get; set; }

        [JsonProperty("is_ski_rack")]
        public bool IsSkiRack { get; set; }

        [JsonProperty("is_snow_chains")]
        public bool IsSnowChains { get; set; }

        [JsonProperty("is_same_drop_off")]
        public bool IsSameDropOff { get; set; }

        [JsonProperty("is_navigation_system")]
        public bool IsNavigationSystem { get; set; }

        /// <summary>
        /// Only the car search fields are compared. Inherited device, build, site and currency
        /// fields are ignored, so requests from different builds or site selections still count as
        /// equal. PickUp and DropOff go through Serialization.CompareSerializingObjectAsync; all
        /// other fields are compared by value. A null argument returns false. This overload does
        /// not override object.Equals, so == and collection lookups still use reference equality.
        /// </summary>
        public bool Equals(CarSearchRequestData obj)
        {
            if (obj == null)
                return false;
            return Serialization.CompareSerializingObjectAsync(PickUp, obj.PickUp) &&
                   Serialization.CompareSerializingObjectAsync(DropOff, obj.DropOff) &&
                   IdCarType == obj.IdCarType &&
                   IdDriversAge == obj.IdDriversAge &&
                   IsInfantSeat == obj.IsInfantSeat &&
                   IsChildSeat == obj.IsChildSeat &&
                   IsSkiRack == obj.IsSkiRack &&
                   IsSnowChains == obj.IsSnowChains &&
                   IsSameDropOff == obj.IsSameDropOff &&
                   IsSameDropOff == obj.IsSameDropOff &&
                   IsNavigationSystem == obj.IsNavigationSystem;
        }
    }
}

/*
 * Describes one traveler group from JSON, an id, a type id, a title and a count, and offers static
 * helpers that total counts from a list of groups by type. Each helper returns 0 for a null list
 * and filters with the Is* flags, which compare IdTravelerType to the constants.
 */
using Newtonsoft.Json;
using Fenrolix.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Fenrolix.Models
{
    public class TravelerType
    {
        /// <summary>
        /// Type ids matched against IdTravelerType. ChildAges entries are read one by one:
        /// RoomTravelers adds their Count to an age list, and HotelInfantsCount counts entries
        /// instead of summing Count.
        /// </summary>
        public const int ChildAges = -1;
        public const int Child = 1;
        public const int Adult = 2;
        public const int Senior = 3;
        public const int Infant = 4;

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("id_traveller_type")]
        public int IdTravelerType { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonIgnore]
        public bool IsAdult => IdTravelerType.Equals(Adult);

        [JsonIgnore]
        public bool IsSenior => IdTravelerType.Equals(Senior);

        [JsonIgnore]
        public bool IsAdultOrSenior => IsAdult || IsSenior;

        [JsonIgnore]
        public bool IsChild => IdTravelerType.Equals(Child);

        [JsonIgnore]
        public bool IsChildOrInfant => IsChild || IsInfant;

        [JsonIgnore]
        public bool IsInfant => IdTravelerType.Equals(Infant);

        [JsonIgnore]
        public bool IsChildAges => IdTravelerType.Equals(ChildAges);

        public static int AdultsCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes.Where(t => t.IsAdult).ForEach(t => count += t.Count);
            return count;
        }

        public static int SeniorsCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes.Where(t => t.IsSenior).ForEach(t => count += t.Count);
            return count;
        }

        /// <summary>
        /// Sums Count over infant-type entries only; child-age entries are not included, unlike
        /// HotelInfantsCount.
        /// </summary>
        public static int FlightInfantsCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes.Where(t => t.IsInfant).ForEach(t => count += t.Count);
            return count;
        }

        /// <summary>
        /// Counts entries, not their Count: each child-age entry with Count 1 or less adds one, so
        /// entries with Count 0, 5 and 1 give 2.
        /// </summary>
        public static int HotelInfantsCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes
                .Where(t => t.IsChildAges && !(t.Count > 1))
                .ForEach(t => count++);
            return count;
        }

        /// <summary>
        /// Gives the same total of adult and senior Count as HotelAdultsSeniorCount.
        /// </summary>
        public static int FlightAdultsSeniorCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes.Where(t => t.IsSenior || t.IsAdult).ForEach(t => count += t.Count);
            return count;
        }

        public static int HotelAdultsSeniorCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes.Where(t => t.IsSenior || t.IsAdult).ForEach(t => count += t.Count);
            return count;
        }
        /// <summary>
        /// Adults, seniors and children only; infants and child-age entries are left out.
        /// </summary>
        public static int TravellersCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes.Where(t => t.IsAdultOrSenior || t.IsChild).ForEach(t => count += t.Count);
            return count;
        }

        /// <summary>
        /// Sums Count over every entry except child-age ones, so it also counts type ids outside
        /// the five constants.
        /// </summary>
        public static int AllTravellersCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes.Where(t => !t.IsChildAges).ForEach(t => count += t.Count);
            return count;
        }

        /// <summary>
        /// Sums adults, seniors, children and infants; for adult 2, infant 1 and child-age 5 it
        /// gives 3, as does AllTravellersCount, and the two differ only when a type id matches none
        /// of the constants.
        /// </summary>
        public static int TravellersWithInfantsCount(List<TravelerType> travelersTypes)
        {
            var count = 0;
            if (travelersTypes == null)
            {
                return count;
            }
            travelersTypes.Where(t => (t.IsAdultOrSenior || t.IsChild || t.IsInfant)).ForEach(t => count += t.Count);
            return count;
        }
    }
}

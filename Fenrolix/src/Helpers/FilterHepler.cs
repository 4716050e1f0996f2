/*
 * Builds a shared string-keyed dictionary of filter values describing the user's device,
 * travellers and current search. InitFilteredList must run first: it replaces SiteFilterData with
 * a new dictionary holding the location country, then adds device and traveller entries. The
 * flight, car, cruise, package and hotel initialisers then add product-specific keys, and all but
 * cruise pass origin and destination lists through InitLocationInfo. Every entry goes in with
 * Dictionary.Add, so calling a product initialiser twice, or two that write the same keys, without
 * a fresh InitFilteredList throws ArgumentException on the repeated key.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.TripInfo;

namespace Fenrolix.Helpers
{
    public static class FilterHepler
    {
        /// <summary>
        /// Null until InitFilteredList runs, so any product initialiser given a non-null request
        /// throws NullReferenceException if called first. Values are mixed: one-item string lists,
        /// lists, bools, ints, nullable ints and "true" strings.
        /// </summary>
        public static Dictionary<string, object> SiteFilterData;

        public static void InitFilteredList(RoomTravelers roomTravelers)
        {
            // A new dictionary discards the previous search's entries, which is what lets the
            // product initialisers add their keys again.
            SiteFilterData = new Dictionary<string, object>()
            {
                {FilterConstants.LocationCountries, Settings.CurrentLocationCountry}
            };
            AddDeviceFilters();
            InitTravellers(roomTravelers);
        }

        public static void InitFlightFilters(FlightSearchRequestData flySearchRequestData)
        {
            if (flySearchRequestData == null)
            {
                return;
            }

            var fromList = new List<Models.LocationModels.LocationInfo>();
            var toList = new List<Models.LocationModels.LocationInfo>();
            var times = new List<string>();

            // Counts the legs copied into the location lists.
            var i = 0;
            foreach (var item in flySearchRequestData.TripInfo)
            {
                // The time is recorded before the leg check, so for a trip that is not multi-city,
                // times holds the first two legs while the location lists hold only the first. For
                // example, a round trip A→B, B→A gives two times but fromList [A] and toList [B].
                times.Add(item.IdTime.ToString());

                // One-way and round trips stop after the first leg; multi-city keeps every leg.
                if (flySearchRequestData.IdFlightType != FlightTripType.MultiCity && i >= 1)
                {
                    break;
                }

                fromList.Add(item.FromLocationInfo);
                toList.Add(item.ToLocationInfo);
                i++;
            }

            InitLocationInfo(fromList, toList);

            SiteFilterData.Add(FilterConstants.IsNonStop, flySearchRequestData.IsNonStop);
            SiteFilterData.Add(FilterConstants.Times, times);

            // Only the first class of service is used. A null list yields null, and a lifted
            // comparison with null is false, so no ClassOfService key is written; a first value of
            // zero or below is skipped the same way.
            int? idClassOfService = flySearchRequestData.IdsClassOfService?.FirstOrDefault();

            if (idClassOfService > 0)
            {
                SiteFilterData.Add(FilterConstants.ClassOfService, new List<string> { idClassOfService.ToString() });
            }

            // Any type other than OneWay and MultiCity, including unexpected values, is flagged as
            // a round trip.
            switch (flySearchRequestData.IdFlightType)
            {
                case FlightTripType.OneWay:
                    SiteFilterData.Add(FilterConstants.IsOneWay, "true");
                    break;
                case FlightTripType.MultiCity:
                    // Stored as the int leg count, e.g. 3 for a three-leg trip, not as a string.
                    SiteFilterData.Add(FilterConstants.MaxMultiCityMobile, flySearchRequestData.TripInfo.Count);
                    SiteFilterData.Add(FilterConstants.IsMultiCity, "true");
                    break;
                default:
                    SiteFilterData.Add(FilterConstants.IsRoundTrip, "true");
                    break;
            }
        }

        public static void InitCarFilters(CarSearchRequestData carSearchRequestData)
        {
            if (carSearchRequestData == null)
            {
                return;
            }

            // Pick-up time first, drop-off second, so Times keeps that order.
            var IdTimes = new List<string> { carSearchRequestData.PickUp.IdTime.ToString(), carSearchRequestData.DropOff.IdTime.ToString() };

            // One origin and one destination, so each From* and To* list has a single entry and
            // each combined list has two.
            InitLocationInfo(new List<Models.LocationModels.LocationInfo> { carSearchRequestData.PickUp.LocationInfo }, new List<Models.LocationModels.LocationInfo> { carSearchRequestData.DropOff.LocationInfo });

            SiteFilterData.Add(FilterConstants.CarType, new List<string> { carSearchRequestData.IdCarType.ToString() });

            // Min and max get the same value, bounding the driver-age filter to exactly this age.
            SiteFilterData.Add(FilterConstants.MaxDriverAge, carSearchRequestData.IdDriversAge);
            SiteFilterData.Add(FilterConstants.MinDriverAge, carSearchRequestData.IdDriversAge);
            SiteFilterData.Add(FilterConstants.Times, IdTimes);
        }

        /// <summary>
        /// Cruises add no location data; each ID becomes a one-item string list, and a null request
        /// adds nothing.
        /// </summary>
        public static void InitCruiseFilters(CruiseSearchRequestData cruiseSearchRequestData)
        {
            if (cruiseSearchRequestData != null)
            {
                SiteFilterData.Add(FilterConstants.CruiseDeparture, new List<string> { cruiseSearchRequestData.IdCruiseDeparturePort.ToString() });
                SiteFilterData.Add(FilterConstants.CruiseDestination, new List<string> { cruiseSearchRequestData.IdCruiseDestination.ToString() });
                SiteFilterData.Add(FilterConstants.CruiseLength, new List<string> { cruiseSearchRequestData.IdCruiseLength.ToString() });
                SiteFilterData.Add(FilterConstants.CruiseLineShip, new List<string> { cruiseSearchRequestData.IdCruiseShip.ToString() });
                SiteFilterData.Add(FilterConstants.CruiseLine, new List<string> { cruiseSearchRequestData.IdCruiseLine.ToString() });
            }
        }

        public static void InitPackageFilters(PackageSearchRequestData packageSearchRequestData)
        {
            if (packageSearchRequestData != null)
            {

                InitLocationInfo(new List<Models.LocationModels.LocationInfo> { packageSearchRequestData.Origin.LocationInfo }, new List<Models.LocationModels.LocationInfo> { packageSearchRequestData.Destination.LocationInfo });
                // Flight-plus-hotel packages carry a class of service; every other package type is
                // treated as including a car, so car type and driver ages are written instead.
                if (packageSearchRequestData.IdPackageType == PackageSearchType.FlightHotel)
                {
                    int? idClassOfService = packageSearchRequestData.IdsClassOfService?.FirstOrDefault();

                    if (idClassOfService > 0)
                    {
                        SiteFilterData.Add(FilterConstants.ClassOfService, new List<string> { idClassOfService.ToString() });
                    }
                }
                else
                {
                    SiteFilterData.Add(FilterConstants.CarType, new List<string> { packageSearchRequestData.IdCarType.ToString() });
                    SiteFilterData.Add(FilterConstants.MaxDriverAge, packageSearchRequestData.IdDriversAge);
                    SiteFilterData.Add(FilterConstants.MinDriverAge, packageSearchRequestData.IdDriversAge);
                }

                // Any type other than FlightHotel and FlightCar is flagged as flight-hotel-car.
                switch (packageSearchRequestData.IdPackageType)
                {
                    case PackageSearchType.FlightHotel:
                        SiteFilterData.Add(FilterConstants.IsFlightHotel, "true");
                        break;
                    case PackageSearchType.FlightCar:
                        SiteFilterData.Add(FilterConstants.IsFlightCar, "true");
                        break;
                    default:
                        SiteFilterData.Add(FilterConstants.IsFlightHotelCar, "true");
                        break;
                }
            }
        }

        public static void InitHotelFilters(HotelSearchRequestData hotelSearchRequestData)
        {
            if (hotelSearchRequestData != null)
            {
                // The empty destination list makes InitLocationInfo skip the To* keys, so the
                // combined lists hold only the hotel's location.
                InitLocationInfo(new List<Models.LocationModels.LocationInfo> { hotelSearchRequestData.LocationInfo }, new List<Models.LocationModels.LocationInfo>());
            }
        }

        private static void AddDeviceFilters()
        {
            // Each text property becomes a one-item list; width and height are written as both min
            // and max, so a range filter matches this device's exact size.
            var deviceInfo = SafeServiceContainer.Resolve<IDeviceHelper>().GetDeviceInfo();

            SiteFilterData.Add(FilterConstants.OsVersion, new List<string>() { deviceInfo.OsVersion });
            SiteFilterData.Add(FilterConstants.DeviceIdiom, new List<string>() { deviceInfo.DeviceIdiom });
            SiteFilterData.Add(FilterConstants.Manufacturer, new List<string>() { deviceInfo.Manufacturer });
            SiteFilterData.Add(FilterConstants.Hardware, new List<string>() { deviceInfo.Hardware });
            SiteFilterData.Add(FilterConstants.DeviceName, new List<string>() { deviceInfo.DeviceName });
            SiteFilterData.Add(FilterConstants.SoftwareVersion, new List<string>() { deviceInfo.SoftwareVersion });
            SiteFilterData.Add(FilterConstants.MinWidthPixels, deviceInfo.WidthPixels);
            SiteFilterData.Add(FilterConstants.MaxWidthPixels, deviceInfo.WidthPixels);
            SiteFilterData.Add(FilterConstants.MinHeightPixels, deviceInfo.HeightPixels);
            SiteFilterData.Add(FilterConstants.MaxHeightPixels, deviceInfo.HeightPixels);
            SiteFilterData.Add(FilterConstants.Browser, new List<string>() { deviceInfo.Browser });

        }

        private static void InitTravellers(RoomTravelers roomTravelers)
        {
            if (roomTravelers == null)
            {
                return;
            }

            // These counts are int?: if Ages or any age list is null, every sum that includes it
            // is null too. For example, 2 adults with a null Senior list give MaxAdults 2 but
            // MaxAdultsSenior and MaxTravelers null.
            int? adultCount = roomTravelers.Ages?.Adult?.Count;
            int? childCount = roomTravelers.Ages?.Child?.Count;
            int? seniorCount = roomTravelers.Ages?.Senior?.Count;
            int? infantCount = roomTravelers.Ages?.Infant?.Count;
            var MaxTravelers = adultCount + seniorCount + childCount + infantCount;
            SiteFilterData.Add(FilterConstants.MaxTravelers, MaxTravelers);
            SiteFilterData.Add(FilterConstants.MaxAdults, adultCount);
            SiteFilterData.Add(FilterConstants.MaxAdultsSenior, adultCount + seniorCount);
            SiteFilterData.Add(FilterConstants.MaxChildren, childCount);
            SiteFilterData.Add(FilterConstants.MaxInfants, infantCount);
            SiteFilterData.Add(FilterConstants.MaxChildrenInfants, childCount + infantCount);
            SiteFilterData.Add(FilterConstants.MaxSeniors, seniorCount);

            // Max and Min throw on an empty sequence, hence the count checks; children aged 4 and
            // 9 give MaxChildrenAge 9, and the youngest infant age is kept.
            if ((roomTravelers?.Ages?.Child?.Count ?? 0) > 0)
            {
                var maxChildrenAge = roomTravelers.Ages.Child.Max();
                SiteFilterData.Add(FilterConstants.MaxChildrenAge, maxChildrenAge);
            }

            if ((roomTravelers?.Ages?.Infant?.Count ?? 0) > 0)
            {
                var minInfantAge = roomTravelers?.Ages?.Infant.Min();
                SiteFilterData.Add(FilterConstants.MinInfantAge, minInfantAge);
            }

            // Without rooms, MaxRooms and every *InRoom key are absent from the dictionary.
            if (roomTravelers.Rooms == null || roomTravelers.Rooms.Count == 0)
            {
                return;
            }

            SiteFilterData.Add(FilterConstants.MaxRooms, roomTravelers.Rooms.Count);

            // Per-room limits come from the first room only; later rooms count only toward
            // MaxRooms. Null lists propagate into the sums as for the totals above.
            adultCount = roomTravelers.Rooms.First().Adult?.Count;
            childCount = roomTravelers.Rooms.First()?.Child?.Count;
            seniorCount = roomTravelers.Rooms.First()?.Senior?.Count;
            infantCount = roomTravelers.Rooms.First()?.Infant?.Count;
            var MaxTravelersInRoom = adultCount + seniorCount + childCount + infantCount;
            SiteFilterData.Add(FilterConstants.MaxTravelersInRoom, MaxTravelersInRoom);
            SiteFilterData.Add(FilterConstants.MaxAdultsInRoom, adultCount);
            SiteFilterData.Add(FilterConstants.MaxAdultsSeniorInRoom, adultCount + seniorCount);
            SiteFilterData.Add(FilterConstants.MaxChildrenInRoom, childCount);
            SiteFilterData.Add(FilterConstants.MaxInfantsInRoom, infantCount);
            SiteFilterData.Add(FilterConstants.MaxChildrenInfantsInRoom, childCount + infantCount);
            SiteFilterData.Add(FilterConstants.MaxSeniorsInRoom, seniorCount);
        }

        /// <summary>
        /// Turns location lists into parallel airport, city, state and country code lists. From*
        /// keys are always written, even for an empty list; To* keys only when the destination list
        /// has items; combined keys always.
        /// </summary>
        private static void InitLocationInfo(List<Models.LocationModels.LocationInfo> fromLocationInfoList,
            List<Models.LocationModels.LocationInfo> toLocationInfoList)
        {
            var fromAirportsList = new List<string>();
            var fromCountriesList = new List<string>();
            var fromStatesList = new List<string>();
            var fromCitiesList = new List<string>();

            foreach (var item in fromLocationInfoList)
            {
                fromAirportsList.Add(item.Airport);
                fromCountriesList.Add(item.CountryCode);
                fromStatesList.Add(item.StateCode);
                fromCitiesList.Add(item.City);
            }

            SiteFilterData.Add(FilterConstants.FromAirports, fromAirportsList);
            SiteFilterData.Add(FilterConstants.FromCities, fromCitiesList);
            SiteFilterData.Add(FilterConstants.FromStates, fromStatesList);
            SiteFilterData.Add(FilterConstants.FromCountries, fromCountriesList);
            // AirportOnly is true when no airport is null or empty; CityOnly when every city is
            // set and no airport is. One origin with an empty airport and a set city gives
            // FromAirportOnly false and FromCityOnly true; an empty list makes both true.
            SiteFilterData.Add(FilterConstants.FromAirportOnly, fromAirportsList.FindAll(string.IsNullOrEmpty).Count == 0);
            bool fromCityOnly = fromCitiesList.FindAll(string.IsNullOrEmpty).Count == 0 && fromAirportsList.FindAll(a => !string.IsNullOrEmpty(a)).Count == 0;
            SiteFilterData.Add(FilterConstants.FromCityOnly, fromCityOnly);

            var toAirportsList = new List<string>();
            var toCountriesList = new List<string>();
            var toStatesList = new List<string>();
            var toCitiesList = new List<string>();
            if (toLocationInfoList?.Count > 0)
            {
                foreach (var item in toLocationInfoList)
                {
                    toAirportsList.Add(item.Airport);
                    toCountriesList.Add(item.CountryCode);
                    toStatesList.Add(item.StateCode);
                    toCitiesList.Add(item.City);
                }

                SiteFilterData.Add(FilterConstants.ToAirports, toAirportsList);
                SiteFilterData.Add(FilterConstants.ToCities, toCitiesList);
                SiteFilterData.Add(FilterConstants.ToStates, toStatesList);
                SiteFilterData.Add(FilterConstants.ToCountries, toCountriesList);
                SiteFilterData.Add(FilterConstants.ToAirportOnly, toAirportsList.FindAll(string.IsNullOrEmpty).Count == 0);
                bool toCityOnly = toCitiesList.FindAll(string.IsNullOrEmpty).Count == 0 && toAirportsList.FindAll(a => !string.IsNullOrEmpty(a)).Count == 0;
                SiteFilterData.Add(FilterConstants.ToCityOnly, toCityOnly);
            }

            // Combined lists hold destination entries before origin entries; ToList copies, so the
            // To* lists already stored in the dictionary are not extended by AddRange.
            var airports = toAirportsList.ToList();
            airports.AddRange(fromAirportsList);
            var cities = toCitiesList.ToList();
            cities.AddRange(fromCitiesList);
            var states = toStatesList.ToList();
            states.AddRange(fromStatesList);
            var countries = toCountriesList.ToList();
            countries.AddRange(fromCountriesList);

            SiteFilterData.Add(FilterConstants.Airports, airports);
            SiteFilterData.Add(FilterConstants.Cities, cities);
            SiteFilterData.Add(FilterConstants.States, states);
            SiteFilterData.Add(FilterConstants.Countries, countries);
            // Countries and CountryOneOf hold the same list instance.
            SiteFilterData.Add(FilterConstants.CountryOneOf, countries);
            SiteFilterData.Add(FilterConstants.AirportOnly, airports.FindAll(string.IsNullOrEmpty).Count == 0);
            bool cityOnly = cities.FindAll(string.IsNullOrEmpty).Count == 0 && airports.FindAll(a => !string.IsNullOrEmpty(a)).Count == 0;
            SiteFilterData.Add(FilterConstants.CityOnly, cityOnly);
        }
    }
}

/*
 * Names the keys of the site filter data as snake_case strings. The strings are grouped as
 * location, flight, car, cruise, package, device, traveller and room keys. FlightTripType and
 * PackageSearchType turn enum members into int constants, which can serve where a compile-time int
 * is needed, such as case labels.
 */
using Fenrolix.Enums;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// Keys of the site filter data; each is the name of a filter the server sends.
    /// </summary>
    public static class FilterConstants
    {
        /// <summary>
        /// Every value must stay spelled exactly as the server sends it, since it is the key that
        /// is looked up.
        /// </summary>
        public const string LocationCountries = "location_countries";
        public const string IsNonStop = "is_non_stop";
        public const string ClassOfService = "class_of_service";
        public const string IsOneWay = "is_one_way";
        /// <summary>
        /// Flight keys: the trip kinds allowed, non-stop and class of service, plus the multi-city
        /// limit.
        /// </summary>
        public const string MaxMultiCityMobile = "max_multi_city_mobile";
        public const string IsMultiCity = "is_multi_city";
        public const string IsRoundTrip = "is_round_trip";
        /// <summary>
        /// Car keys; the driver age bounds come as a max and a min pair.
        /// </summary>
        public const string CarType = "car_type";
        public const string MaxDriverAge = "max_driver_age";
        public const string MinDriverAge = "min_driver_age";
        public const string Times = "times";
        /// <summary>
        /// Cruise keys, one for each cruise list the form offers.
        /// </summary>
        public const string CruiseDeparture = "cruise_departure";
        public const string CruiseDestination = "cruise_destination";
        public const string CruiseLength = "cruise_length";
        public const string CruiseLineShip = "cruise_line_ship";
        public const string CruiseLine = "cruise_line";
        /// <summary>
        /// Which package combinations a site takes.
        /// </summary>
        public const string IsFlightHotel = "is_flight_hotel";
        public const string IsFlightCar = "is_flight_car";
        public const string IsFlightHotelCar = "is_flight_hotel_car";
        /// <summary>
        /// Keys describing the device, its screen size bounds and the browser.
        /// </summary>
        public const string OsVersion = "os_version";
        public const string DeviceIdiom = "device_idiom";
        public const string Manufacturer = "manufacturer";
        public const string Hardware = "hardware";
        public const string DeviceName = "device_name";
        public const string SoftwareVersion = "software_version";
        public const string MinWidthPixels = "min_width_pixels";
        public const string MaxWidthPixels = "max_width_pixels";
        public const string MinHeightPixels = "min_height_pixels";
        public const string MaxHeightPixels = "max_height_pixels";
        public const string Browser = "browser";
        /// <summary>
        /// Traveller limits for the whole search; the keys from MaxRooms on apply to each room.
        /// </summary>
        public const string MaxTravelers = "max_travelers";
        public const string MaxAdults = "max_adults";
        public const string MaxAdultsSenior = "max_adults_senior";
        public const string MaxChildren = "max_children";
        public const string MaxInfants = "max_infants";
        public const string MaxChildrenInfants = "max_children_infants";
        public const string MaxSeniors = "max_seniors";
        public const string MaxChildrenAge = "max_children_age";
        public const string MinInfantAge = "min_infant_age";
        public const string MaxRooms = "max_rooms";
        public const string MaxTravelersInRoom = "max_travelers_in_room";
        public const string MaxAdultsInRoom = "max_adults_in_room";
        public const string MaxAdultsSeniorInRoom = "max_adults_senior_in_room";
        public const string MaxChildrenInRoom = "max_children_in_room";
        public const string MaxInfantsInRoom = "max_infants_in_room";
        public const string MaxChildrenInfantsInRoom = "max_children_infants_in_room";
        public const string MaxSeniorsInRoom = "max_seniors_in_room";
        /// <summary>
        /// Location limits: the From and To sets restrict one end of the trip, and the unprefixed
        /// set restricts both ends. The Only keys limit the choice to airports or to cities.
        /// </summary>
        public const string FromAirports = "from_airports";
        public const string FromCities = "from_cities";
        public const string FromStates = "from_states";
        public const string FromCountries = "from_countries";
        public const string FromAirportOnly = "from_airport_only";
        public const string FromCityOnly = "from_city_only";
        public const string ToAirports = "to_airports";
        public const string ToCities = "to_cities";
        public const string ToStates = "to_states";
        public const string ToCountries = "to_countries";
        public const string ToAirportOnly = "to_airport_only";
        public const string ToCityOnly = "to_city_only";
        public const string Airports = "airports";
        public const string Cities = "cities";
        public const string States = "states";
        public const string Countries = "countries";
        public const string CountryOneOf = "country_one_of";
        public const string AirportOnly = "airport_only";
        public const string CityOnly = "city_only";
    }

    public static class FlightTripType
    {
        public const int OneWay = (int)FlightType.OneWay;
        public const int MultiCity = (int)FlightType.MultiCity;
    }

    public static class PackageSearchType
    {
        /// <summary>
        /// Same values as Models.Form.PackageType.FlightAccom and FlightCar, as both cast the same
        /// Enums.PackageType members.
        /// </summary>
        public const int FlightHotel = (int)PackageType.FlightHotel;
        public const int FlightCar = (int)PackageType.FlightCar;
    }
}

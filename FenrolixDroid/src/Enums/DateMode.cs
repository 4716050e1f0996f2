/*
 * Which date a picker is choosing: hotel, car, package or flight dates, with five flight departure
 * slots and one flight return.
 */
namespace Fenrolix.Droid.Enums
{
    public enum DateMode
    {
        HotelCheckIn,
        HotelCheckOut,

        CarPickUp,
        CarDropOff,

        PackageDeparture,
        PackageReturn,

        Flight1Departure,
        Flight2Departure,
        Flight3Departure,
        Flight4Departure,
        Flight5Departure,
        Flight1Return,
    }
}

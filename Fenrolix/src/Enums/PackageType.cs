/*
 * Combinations of flight, hotel and car, with None as zero.
 */
namespace Fenrolix.Enums
{
    public enum PackageType
    {
        None = 0,
        FlightHotel = 1,
        FlightHotelCar = 2,
        FlightCar = 3,
        HotelCar = 4,
    }
}

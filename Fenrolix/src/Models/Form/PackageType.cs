namespace Fenrolix.Models.Form
{
    /// <summary>
    /// The package form's tabs as FormPackageType values.
    /// </summary>
    public static class PackageType
    {
        public const int FlightAccom = (int)Enums.PackageType.FlightHotel;
        public const int FlightCarAccom = (int)Enums.PackageType.FlightHotelCar;
        public const int FlightCar = (int)Enums.PackageType.FlightCar;
    }
}

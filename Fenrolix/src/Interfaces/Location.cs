namespace Fenrolix.Interfaces
{
    /// <summary>
    /// Where the device is: its country and, when known, its coordinates.
    /// </summary>
    public class Location
    {
        public string CountryCode { get; set; }

        public Coordinates Coordinates { get; set; }
    }

    public class Coordinates
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}

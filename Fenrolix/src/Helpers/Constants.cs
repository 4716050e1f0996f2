using System.Collections.Generic;
using Fenrolix.Enums;
using Fenrolix.Models;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// App-wide values: the bottom menu colour of each skin, the package form's tabs and the store
    /// page addresses ({0} is the app's package name).
    /// </summary>
    public static class Constants
    {
        public static readonly Dictionary<int, string> SkinColors = new Dictionary<int, string>
        {
            { (int)SkinsEnum.Blue, "#224287" },
            { (int)SkinsEnum.Gray, "#727272" },
            { (int)SkinsEnum.DarkGray, "#444444" },
        };

        public static readonly List<TripType> PackageTypesList = new List<TripType>
        {
            new TripType { Id = (int)PackageType.FlightHotel, Title = "Flight + Hotel" },
            new TripType { Id = (int)PackageType.FlightHotelCar, Title = "Flight + Hotel + Car" },
            new TripType { Id = (int)PackageType.FlightCar, Title = "Flight + Car" },
        };

        public const string AndroidMarketUrl = "market://details?id={0}";

        public const string AndroidMarketHttpUrl = "https://play.google.com/store/apps/details?id={0}";
    }
}

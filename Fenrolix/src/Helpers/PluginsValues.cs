using System;
using Fenrolix.Models.LocationModels;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// Values entered in one form that the other forms offer again (input history).
    /// </summary>
    public static class PluginsValues
    {
        public static int? IdFromAirport { get; set; }

        public static int? IdToAirport { get; set; }

        public static string FromLocation { get; set; }

        public static string ToLocation { get; set; }

        public static Airport FromAirport { get; set; }

        public static Airport ToAirport { get; set; }

        public static DateTime DepartureDate { get; set; }

        public static DateTime ReturnDate { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Fenrolix.Models.LocationModels;

namespace Fenrolix.Services.DataStore
{
    /// <summary>
    /// City look-ups for the location autocomplete, read from the city table.
    /// </summary>
    public static class CityStore
    {
        /// <summary>
        /// Cities whose name starts with the text, then those that contain it elsewhere (both
        /// ignoring case), at most limit of them; a blank text gives an empty list.
        /// </summary>
        public static List<City> FilterCitiesByName(string name, int limit)
        {
            var text = name?.Trim();
            if (string.IsNullOrEmpty(text))
                return new List<City>();

            // sqlite-net turns Contains into a case-sensitive instr(), hence the lower case.
            var lower = text.ToLowerInvariant();
            var startsWith = Db.Connection.Table<City>().Where(c => c.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase)).OrderBy(c => c.Name).Take(limit).ToListAsync().Result;
            var contains = Db.Connection.Table<City>().Where(c => c.Name.ToLower().Contains(lower)).OrderBy(c => c.Name).Take(limit).ToListAsync().Result;
            var cities = startsWith.Concat(contains.Where(c => startsWith.All(s => s.Id != c.Id))).Take(limit).ToList();
            foreach (var city in cities)
                city.FoundByName = true;
            return cities;
        }

        /// <summary>
        /// "Name, ST, CC", leaving out the empty parts, e.g. "London, GB".
        /// </summary>
        public static string FormatCity(string name, string stateCode, string countryCode)
        {
            return string.Join(", ", new[] { name, stateCode, countryCode }.Where(p => !string.IsNullOrEmpty(p)));
        }
    }
}

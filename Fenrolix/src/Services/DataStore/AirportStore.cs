using System;
using System.Collections.Generic;
using System.Linq;
using Fenrolix.Models.LocationModels;

namespace Fenrolix.Services.DataStore
{
    /// <summary>
    /// Airport (and city) look-ups for the autocomplete fields, read from the airport and city
    /// tables, and the text the fields show for a chosen entry.
    /// </summary>
    public static class AirportStore
    {
        private const int Limit = 10;
        private const int MinTextLength = 2;

        /// <summary>
        /// The exact code match first (marked FoundByCode), then other codes starting with the
        /// text, then names containing it, all ignoring case.
        /// </summary>
        public static List<Airport> FilterAirportsDependsAutofilled(string text, string clickedText)
        {
            return IsSkipped(text, clickedText) ? new List<Airport>() : FilterAirports(text.Trim());
        }

        /// <summary>
        /// The airports as above, followed by the cities whose name matches, each city as an
        /// Airport with an empty Code and the city's Id (see Airport.GetCityId).
        /// </summary>
        public static List<Airport> FilterAirportsAndCitiesDependsAutofilled(string text, string clickedText)
        {
            if (IsSkipped(text, clickedText))
                return new List<Airport>();

            var typed = text.Trim();
            var cities = CityStore.FilterCitiesByName(typed, Limit).Select(c => new Airport
            {
                Id = c.Id,
                Code = string.Empty,
                Name = c.Name,
                StateCode = c.StateCode,
                CountryCode = c.CountryCode
            });
            return FilterAirports(typed).Concat(cities).ToList();
        }

        /// <summary>
        /// "Name (CODE), ST, CC", leaving out the empty parts.
        /// </summary>
        public static string FormatAirport(string code, string name, string stateCode, string countryCode)
        {
            var nameAndCode = string.IsNullOrEmpty(code) ? name : $"{name} ({code})".Trim();
            return CityStore.FormatCity(nameAndCode, stateCode, countryCode);
        }

        /// <summary>
        /// A null airport (a cleared field) gives "".
        /// </summary>
        public static string FormatAirport(Airport airport)
        {
            return airport == null ? string.Empty : FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
        }

        /// <summary>
        /// Airport format for an entry with a code, city format for a city entry; null gives "".
        /// </summary>
        public static string FormatAirportAndCity(Airport airport)
        {
            if (airport == null)
                return string.Empty;
            return string.IsNullOrEmpty(airport.Code) ? FormatCity(airport.Name, airport.StateCode, airport.CountryCode) : FormatAirport(airport);
        }

        public static string FormatCity(string name, string stateCode, string countryCode)
        {
            return CityStore.FormatCity(name, stateCode, countryCode);
        }

        /// <summary>
        /// The location sent with a search: the chosen airport's, else the chosen city's, with
        /// their country and state names.
        /// </summary>
        public static LocationInfo GetLocationInfo(int? idAirport, int? idCity)
        {
            var airport = Db.Connection.Table<Airport>().Where(a => a.Id == idAirport).FirstOrDefaultAsync().Result;
            var cityId = airport?.IdCity ?? idCity;
            var city = Db.Connection.Table<City>().Where(c => c.Id == cityId).FirstOrDefaultAsync().Result;
            var countryCode = airport?.CountryCode ?? city?.CountryCode;
            var stateCode = airport?.StateCode ?? city?.StateCode;
            return new LocationInfo
            {
                Airport = airport?.Code ?? string.Empty,
                AirportName = airport?.Name ?? string.Empty,
                City = city?.Name ?? string.Empty,
                CountryCode = countryCode ?? string.Empty,
                CountryName = Db.Connection.Table<Country>().Where(c => c.Code == countryCode).FirstOrDefaultAsync().Result?.Name ?? string.Empty,
                StateCode = stateCode ?? string.Empty,
                StateName = Db.Connection.Table<State>().Where(s => s.Code == stateCode).FirstOrDefaultAsync().Result?.Name ?? string.Empty
            };
        }

        /// <summary>
        /// Text the user just picked (written into the field as clickedText) is not searched
        /// again, nor is text shorter than two characters.
        /// </summary>
        private static bool IsSkipped(string text, string clickedText)
        {
            return text == clickedText || text == null || text.Trim().Length < MinTextLength;
        }

        private static List<Airport> FilterAirports(string text)
        {
            var code = text.ToUpperInvariant();
            // sqlite-net turns Contains into a case-sensitive instr(), hence the lower case.
            var lower = text.ToLowerInvariant();
            var airports = new List<Airport>();

            var exact = Db.Connection.Table<Airport>().Where(a => a.Code.ToUpper() == code).FirstOrDefaultAsync().Result;
            if (exact != null)
            {
                exact.FoundByCode = true;
                airports.Add(exact);
            }

            var byCode = Db.Connection.Table<Airport>().Where(a => a.Code.StartsWith(text, StringComparison.OrdinalIgnoreCase)).OrderBy(a => a.Code).Take(Limit).ToListAsync().Result;
            var byName = Db.Connection.Table<Airport>().Where(a => a.Code != "" && a.Name.ToLower().Contains(lower)).OrderBy(a => a.Name).Take(Limit).ToListAsync().Result;
            foreach (var airport in byCode.Concat(byName))
            {
                if (airports.All(a => a.Id != airport.Id))
                    airports.Add(airport);
            }

            return airports.Take(Limit).ToList();
        }
    }
}

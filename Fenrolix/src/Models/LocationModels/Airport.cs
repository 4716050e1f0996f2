using Newtonsoft.Json;
using SQLite;

namespace Fenrolix.Models.LocationModels
{
    /// <summary>
    /// Airport row stored in SQLite and also read from JSON. A row whose Code is numeric is treated
    /// as a city.
    /// </summary>
    [Table("airport")]
    public class Airport
    {
        [Column("id"), PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// The unique index means inserting two rows with the same code fails.
        /// </summary>
        [Column("code"), SQLite.Indexed(Name="idx_code", Unique = true), JsonProperty("code")]
        public string Code { get; set; }

        [Column("name"), SQLite.Indexed(Name = "idx_name", Unique = false), JsonProperty("name")]
        public string Name { get; set; }

        [Column("country_code"), JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [Column("state_code"), JsonProperty("state_code")]
        public string StateCode { get; set; }

        [Column("id_city"), JsonProperty("id_city")]
        public int IdCity { get; set; }

        /// <summary>
        /// Set only from JSON and not stored in the table.
        /// </summary>
        [Ignore, JsonProperty("found_by_code")]
        public bool FoundByCode { get; set; }

        // isAirport = "true", isAirport = "false" => isCity
        [Ignore, JsonIgnore]
        public bool IsAirport
        {
            // For example, "123" gives false (city) and "JFK" gives true. A null or empty Code
            // also gives true, because TryParse fails on it.
            get
            {
                int numberCode;
                return !int.TryParse(Code, out numberCode);
            }
        }

        /// <summary>
        /// Identity is the Code alone. Two airports with an empty or null Code are never equal,
        /// even to themselves.
        /// </summary>
        public override bool Equals(object other)
        {
            if (string.IsNullOrEmpty(Code))
            {
                return false;
            }
            
            var objAsAirport = other as Airport;

            if (objAsAirport != null)
            {
                return Code.Equals(objAsAirport.Code);
            }

            return false;
        }

        /// <summary>
        /// Kept consistent with Equals by hashing Code; an empty Code hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (!string.IsNullOrEmpty(Code))
            {
                return Code.GetHashCode();
            }

            return 0;
        }

        /// <summary>
        /// Returns Id only when Code is non-empty and not numeric, and null for a null airport, an
        /// empty Code or a city's numeric Code.
        /// </summary>
        public static int? GetAirportId(Airport airport)
        {
            if (airport != null)
            {
                if (!string.IsNullOrEmpty(airport.Code) && airport.IsAirport)
                {
                    return airport.Id;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// The opposite rule: returns Id only when Code is empty or numeric, so at most one of
        /// GetAirportId and GetCityId is non-null.
        /// </summary>
        public static int? GetCityId(Airport airport)
        {
            if (airport != null)
            {
                if (string.IsNullOrEmpty(airport.Code) || !airport.IsAirport)
                {
                    return airport.Id;
                }
                return null;
            }
            return null;
        }
    }
}

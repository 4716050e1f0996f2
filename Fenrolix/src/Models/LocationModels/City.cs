/*
 * SQLite table row and JSON model for a city, keyed by id and searchable through a non-unique name
 * index. Equality and hashing use Name alone, so two cities with the same name but different ids
 * or countries count as equal in sets and dictionaries.
 */
using Newtonsoft.Json;
using SQLite;

namespace Fenrolix.Models.LocationModels
{
    [Table("city")]
    public class City
    {
        [Column("id"), PrimaryKey]
        public int Id { get; set; }

        [Column("name"), SQLite.Indexed(Name = "idx_nane", Unique = false), JsonProperty("Name")]
        public string Name { get; set; }

        [Column("country_code"), JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [Column("state_code"), JsonProperty("state_code")]
        public string StateCode { get; set; }


        [Ignore, JsonProperty("found_by_name")]
        public bool FoundByName { get; set; }

        public override bool Equals(object other)
        {

            var objAsCity = other as City;

            if (objAsCity != null)
            {
                return Name.Equals(objAsCity.Name);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

    }
}

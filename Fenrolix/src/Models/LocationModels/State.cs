/*
 * SQLite table row for a state with a unique code index; IdCountry stores a country id as a plain
 * integer.
 */
using Newtonsoft.Json;
using SQLite;

namespace Fenrolix.Models.LocationModels
{
    [Table("state")]
    public class State
    {
        [Column("id"), PrimaryKey]
        public int Id { get; set; }

        [Column("code"), SQLite.Indexed(Name = "idx_code", Unique = true)]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("id_country")]
        public int IdCountry { get; set; }
    }
}

/*
 * SQLite table row for a country with a unique code index; IsAuto is kept out of the table and
 * only changes the ToString label.
 */
using Newtonsoft.Json;
using SQLite;

namespace Fenrolix.Models.LocationModels
{
    [Table("country")]
    public class Country
    {
        [Column("id"), PrimaryKey]
        public int Id { get; set; }

        [Column("code"), SQLite.Indexed(Name = "idx_code", Unique = true)]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("currency_label")]
        public string CurrencyLabel { get; set; }

        [Column("phone_code")]
        public string PhoneCode { get; set; }

        [Ignore]
        public bool IsAuto { get; set; }

        public override string ToString()
        {
            // Example: Name "Spain" with IsAuto gives "Spain (auto)"; a null Name without IsAuto
            // gives an empty string.
            return IsAuto ? $"{Name} (auto)" : Name ?? "";
        }
    }
}

/*
 * Cruise search request holding destination, length, line, ship and departure port ids, the
 * departure month and day, and an over-55 flag. It comes with an equality check over exactly those
 * fields.
 */
using Newtonsoft.Json;
namespace Fenrolix.Models.Requests
{
    /// <summary>
    /// Отправляемые в базу данные для поиска рейса
    /// </summary>
    public class CruiseSearchRequestData : BaseSearchRequestData
    {
        [JsonProperty("id_cruise_destination")]
        public int IdCruiseDestination { get; set; }

        [JsonProperty("id_cruise_length")]
        public int IdCruiseLength { get; set; }

        [JsonProperty("cruise_departure_month")]
        public string CruiseDepartureMonth { get; set; }

        [JsonProperty("is_anyone_over_fifty_five")]
        public bool IsAnyoneOver55 { get; set; }

        [JsonProperty("cruise_departure_day")]
        public int CruiseDay { get; set; }

        [JsonProperty("id_cruise_line")]
        public int IdCruiseLine { get; set; }

        [JsonProperty("id_cruise_ship")]
        public int IdCruiseShip { get; set; }

        [JsonProperty("id_cruise_departure_port")]
        public int IdCruiseDeparturePort { get; set; }

        /// <summary>
        /// Only the eight cruise fields are compared, all by value. Base fields such as site ids or
        /// currency are ignored. CruiseDepartureMonth uses string equality, so two null months are
        /// equal. A null argument returns false.
        /// </summary>
        public bool Equals(CruiseSearchRequestData obj)
        {
            if (obj == null)
                return false;
            return IdCruiseDestination == obj.IdCruiseDestination &&
                   IdCruiseLength == obj.IdCruiseLength &&
                   CruiseDepartureMonth == obj.CruiseDepartureMonth &&
                   IsAnyoneOver55 == obj.IsAnyoneOver55 &&
                   CruiseDay == obj.CruiseDay &&
                   IdCruiseLine == obj.IdCruiseLine &&
                   IdCruiseShip == obj.IdCruiseShip &&
                   IdCruiseDeparturePort == obj.IdCruiseDeparturePort;
        }
    }
}

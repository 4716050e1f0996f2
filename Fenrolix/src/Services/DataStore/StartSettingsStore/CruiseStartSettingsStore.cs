/*
 * Holds the cruise form's start settings. These are six lists, covering destinations, lengths,
 * departure months, lines, ships and departure ports, taken from the stored settings JSON each
 * time the base class applies it.
 */
using System.Collections.Generic;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Models.CruiseModels;
using Fenrolix.Models.Response.SettingsResponse;

namespace Fenrolix.Services.DataStore.StartSettingsStore
{
    public class CruiseStartSettingsStore : BaseStartSettingsStore
    {
        public static CruiseStartSettingsStore Instance { get; } = new CruiseStartSettingsStore();

        protected override int FormModeId => (int)FormMode.Cruise;

        public List<CruiseDestination> CruiseDestinationList { get; set; }

        public List<CruiseLength> CruiseLengthList { get; set; }

        public List<CruiseDepartureMonth> CruiseDepartureMonthList { get; set; }

        public List<CruiseLine> CruiseLineList { get; set; }

        public List<CruiseShip> CruiseShipList { get; set; }

        public List<CruiseDeparturePort> CruiseDeparturePortList { get; set; }

        /// <summary>
        /// The base class calls this after each settings update with the stored JSON, whether that
        /// JSON is fresh from the backend or kept from an earlier reply, so every call replaces all
        /// six lists.
        /// </summary>
        protected override void ApplySettings(string json)
        {
            base.ApplySettings(json);
            var settings = FenrolixJsonConvert.DeserializeObject<CruiseSettingsResponse>(json);
            CruiseDestinationList = settings.CruiseDestinationList;
            CruiseLengthList = settings.CruiseLengthList;
            CruiseDepartureMonthList = settings.CruiseDepartureMonthList;
            CruiseLineList = settings.CruiseLineList;
            CruiseShipList = settings.CruiseShipList;
            CruiseDeparturePortList = settings.CruiseDeparturePortList;
        }
    }
}

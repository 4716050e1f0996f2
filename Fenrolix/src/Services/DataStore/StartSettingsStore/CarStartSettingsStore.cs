/*
 * Holds the car form's start settings. After the base class fills the traveller lists from the
 * stored settings JSON, ApplySettings reads the same JSON again as a car settings reply to get car
 * types, driver ages and times.
 */
using System.Collections.Generic;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Response.SettingsResponse;

namespace Fenrolix.Services.DataStore.StartSettingsStore
{
    public class CarStartSettingsStore : BaseStartSettingsStore
    {
        /// <summary>
        /// The single instance, the one the base class lists in All.
        /// </summary>
        public static CarStartSettingsStore Instance { get; } = new CarStartSettingsStore();

        protected override int FormModeId => (int)FormMode.Car;

        public List<CarType> CarTypeList { get; set; }

        public List<DriversAge> DriversAgesList { get; set; }

        public List<Time> TimeList { get; set; }

        protected override void ApplySettings(string json)
        {
            base.ApplySettings(json);
            var settings = FenrolixJsonConvert.DeserializeObject<CarSettingsResponse>(json);
            CarTypeList = settings.CarTypeList;
            DriversAgesList = settings.DriversAgeList;
            TimeList = settings.TimeList;
        }
    }
}

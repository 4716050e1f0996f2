/*
 * Holds the flight form's start settings. It adds the class of service list, which ApplySettings
 * reads from the stored settings JSON after the base class has set the traveller lists.
 */
using System.Collections.Generic;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Response.SettingsResponse;

namespace Fenrolix.Services.DataStore.StartSettingsStore
{
    public class FlightStartSettingsStore : BaseStartSettingsStore
    {
        public static FlightStartSettingsStore Instance { get; } = new FlightStartSettingsStore();

        protected override int FormModeId => (int)FormMode.Flight;

        public List<ClassOfService> ClassOfServiceList { get; set; }

        protected override void ApplySettings(string json)
        {
            base.ApplySettings(json);
            ClassOfServiceList = FenrolixJsonConvert.DeserializeObject<FlightSettingsResponse>(json).ClassOfServiceList;
        }
    }
}

/*
 * Holds the package form's start settings. These combine lists the car and flight stores also keep
 * (car types, driver ages and classes of service) with the package config, all read from the
 * stored settings JSON.
 */
using System.Collections.Generic;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Response.SettingsResponse;
using Fenrolix.Models.SettingsConfig;

namespace Fenrolix.Services.DataStore.StartSettingsStore
{
    public class PackageStartSettingsStore : BaseStartSettingsStore
    {
        public static PackageStartSettingsStore Instance { get; } = new PackageStartSettingsStore();

        protected override int FormModeId => (int)FormMode.Package;

        public List<CarType> CarTypeList { get; set; }

        public List<DriversAge> DriversAgesList { get; set; }

        public List<ClassOfService> ClassOfServiceList { get; set; }

        public PackageConfig Config { get; set; }

        /// <summary>
        /// The same stored string is deserialized twice, once in the base for the travellers and
        /// once here as a package reply.
        /// </summary>
        protected override void ApplySettings(string json)
        {
            base.ApplySettings(json);
            var settings = FenrolixJsonConvert.DeserializeObject<PackageSettingsResponse>(json);
            CarTypeList = settings.CarTypeList;
            DriversAgesList = settings.DriversAgeList;
            ClassOfServiceList = settings.ClassOfServiceList;
            Config = settings.Config;
        }
    }
}

/*
 * Models the settings payloads the server returns for each search mode. BaseSettingsResponse holds
 * sites, traveller types, the settings version and two hash times. Each mode class adds its own
 * reference lists. Flight adds classes of service. Package extends flight with driver ages, car
 * types and a package config. Car adds driver ages, car types and times. Cruise adds its
 * destination, length, month, line, ship and port lists, and hotel adds a hotel config.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrolix.Models.CruiseModels;
using Fenrolix.Models.Response;
using Fenrolix.Models.SitesModels;

namespace Fenrolix.Models.Response.SettingsResponse
{
    public class BaseSettingsResponse : BaseResponseData
    {
        [JsonProperty("sites")]
        public List<SiteSettings> SitesList { get; set; }

        /// <summary>
        /// With Required.Default the travellers key may be missing or null without a
        /// deserialization error; the list is then left null.
        /// </summary>
        [JsonProperty("travellers", Required = Required.Default)]
        public List<Travelers> Travellers { get; set; }

        [JsonProperty("settings_version")]
        public int SettingsVersion { get; set; }

        [JsonProperty("list_sites_hash_time")]
        public int ListSitesHashTime { get; set; }

        [JsonProperty("prepare_request_hash_time")]
        public int PrepareRequestHashTime { get; set; }
    }

    public class FlightSettingsResponse : BaseSettingsResponse
    {
        [JsonProperty("class_of_services")]
        public List<ClassOfService> ClassOfServiceList { get; set; }
    }

    /// <summary>
    /// Because it inherits FlightSettingsResponse, package settings also read class_of_services.
    /// driver_ages and car_types are declared again here rather than shared with
    /// CarSettingsResponse.
    /// </summary>
    public class PackageSettingsResponse : FlightSettingsResponse
    {
        [JsonProperty("driver_ages", Required = Required.Default)]
        public List<DriversAge> DriversAgeList { get; set; }

        [JsonProperty("car_types", Required = Required.Default)]
        public List<CarType> CarTypeList { get; set; }

        /// <summary>
        /// The configs key maps to PackageConfig here and to HotelConfig in HotelSettingsResponse.
        /// The same key is therefore read as a differently shaped object depending on the class
        /// used to deserialize.
        /// </summary>
        [JsonProperty("configs")]
        public SettingsConfig.PackageConfig Config { get; set; }
    }

    public class HotelSettingsResponse : BaseSettingsResponse
    {
        [JsonProperty("configs")]
        public SettingsConfig.HotelConfig Config { get; set; }
    }

    public class CarSettingsResponse : BaseSettingsResponse
    {

        /// <summary>
        /// Same keys and Required.Default handling as in PackageSettingsResponse, so a missing list
        /// stays null.
        /// </summary>
        [JsonProperty("driver_ages", Required = Required.Default)]
        public List<DriversAge> DriversAgeList { get; set; }

        [JsonProperty("car_types", Required = Required.Default)]
        public List<CarType> CarTypeList { get; set; }

        [JsonProperty("times")]
        public List<Time> TimeList { get; set; }
    }

    public class CruiseSettingsResponse : BaseSettingsResponse
    {
        [JsonProperty("cruise_destination")]
        public List<CruiseDestination> CruiseDestinationList { get; set; }

        [JsonProperty("cruise_length")]
        public List<CruiseLength> CruiseLengthList { get; set; }

        [JsonProperty("cruise_departure_month")]
        public List<CruiseDepartureMonth> CruiseDepartureMonthList { get; set; }

        [JsonProperty("cruise_line")]
        public List<CruiseLine> CruiseLineList { get; set; }

        [JsonProperty("cruise_ship")]
        public List<CruiseShip> CruiseShipList { get; set; }

        [JsonProperty("cruise_departure_port")]
        public List<CruiseDeparturePort> CruiseDeparturePortList { get; set; }
    }
}

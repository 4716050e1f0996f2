/*
 * Builds the common body of the search, update and email requests derived from it. The constructor
 * fills the device, browser, language, country and build fields from the resolved device helper,
 * Settings and DialogService.BuildInfo(). The JsonProperty attributes give the snake_case names
 * these fields are sent under. Subclasses add their own fields and get these values just by being
 * constructed.
 */
using Newtonsoft.Json;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models.Response;
using Fenrolix.Models.Search;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using System;
using System.Globalization;
using Fenrolix.Models.LocationModels;

namespace Fenrolix.Models.Requests
{
    /// <summary>
    /// Отправляемые в базу данные для поиска рейса
    /// </summary>
    public class BaseRequestData
    {
        public BaseRequestData()
        {
            // The helper is resolved on every construction, so each request object reflects the
            // device state at the moment it is built.
            var deviceHelper = SafeServiceContainer.Resolve<IDeviceHelper>();
            var deviceInfo = deviceHelper.GetDeviceInfo();
            // If there is no device info, DeviceOs, DeviceType, Browser and BrowserVersion stay
            // null and are serialized as JSON nulls.
            if (deviceInfo != null)
            {
                DeviceOs = deviceInfo.SoftwareVersion;
                DeviceType = deviceInfo.DeviceIdiom;
                Browser = deviceInfo.Browser;
                BrowserVersion = deviceInfo.BrowserVersion;
            }
            // DeviceLanguage() is called up to twice. A null or empty result falls back to "EN";
            // any other value is sent unchanged.
            Language = string.IsNullOrEmpty(deviceHelper.DeviceLanguage()) ? "EN" : deviceHelper.DeviceLanguage();
            IsoCountry = Settings.CurrentLocationCountry;
            var buildInfo = DialogService.BuildInfo();
            BuildInfo = new BuildInfo
            {
                AppBuild = buildInfo.AppBuild,
                AppVersion = buildInfo.AppVersion,
                ApiHost = buildInfo.ApiHost,
                BuildDate = buildInfo.BuildDate,
                BuildType = buildInfo.BuildType,
                Revision = buildInfo.Revision,
                RevisionDate = buildInfo.RevisionDate
            };
            // BuildDate is parsed with the current culture. If it parses, it is rewritten as UTC
            // in the invariant "yyyy-MM-dd HH:mm:ss" form. If it does not parse, the string from
            // BuildInfo() is sent as it came.
            if (DateTime.TryParse(BuildInfo.BuildDate, out var outputDate))
            {
                BuildInfo.BuildDate = outputDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Always "mobile" for newly built requests unless a caller overwrites it afterwards.
        /// </summary>
        [JsonProperty("device_version")]
        public string DeviceVersion { get; set; } = "mobile";

        /// <summary>
        /// Операционная система устройства
        /// </summary>
        [JsonProperty("device_os")]
        public string DeviceOs { get; set; }

        /// <summary>
        /// Браузер(только для расширений)
        /// </summary>
        [JsonProperty("browser")]
        public string Browser { get; set; }

        /// <summary>
        /// Версия браузера(только для расширений)
        /// </summary>
        [JsonProperty("browser_version")]
        public string BrowserVersion { get; set; }
        /// <summary>
        /// Тип устройства Mobile or Desktop or Tablet
        /// </summary>
        [JsonProperty("device_type")]
        public string DeviceType { get; set; }

        /// <summary>
        /// Поиск для production или тестовой страницы
        /// </summary>
        [JsonProperty("is_debug")]
        public bool IsDebug { get; set; } = !SafeServiceContainer.Resolve<IPlatformDetails>().IsProduction();

        /// <summary>
        /// Not set by the constructor, so it is sent as 0 until a caller assigns it.
        /// </summary>
        [JsonProperty("settings_version")]
        public int SettingsVersion { get; set; }

        [JsonProperty("build_info")]
        public BuildInfo BuildInfo { get; set; }

        [JsonProperty("iso_country")]
        public string IsoCountry { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }
    }
}

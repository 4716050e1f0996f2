/*
 * Collects device, screen, memory and install details as strings and turns them into JSON through
 * ToJsonString. Every field except the two install times starts as "not supported", so a platform
 * that fills only some fields still sends a value for each key. The install times stay null until
 * the code that fills this object sets them. Every value is a string, numeric ones such as screen
 * size, dpi and memory included, so the receiver gets whatever text that code wrote.
 */
using Newtonsoft.Json;
using Fenrolix.Helpers;

namespace Fenrolix.Models
{
    public class DeviceInfo
    {
        [JsonProperty("first_install_time")]
        public string FirstInstallTime { get; set; }
        [JsonProperty("last_update_time")]
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// Serializes the whole object with FenrolixJsonConvert, so the JsonProperty names below
        /// become the output keys.
        /// </summary>
        public string ToJsonString()
        {
            return FenrolixJsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Each field from here on starts with this placeholder, which is what the receiver sees
        /// for any detail the platform doesn't report. Changing the text changes that output for
        /// every unfilled key.
        /// </summary>
        [JsonProperty("os_version")]
        public string OsVersion { get; set; } = "not supported";
        [JsonProperty("sdk")]
        public string Sdk { get; set; } = "not supported";
        [JsonProperty("device_idiom")]
        public string DeviceIdiom { get; set; } = "not supported";
        [JsonProperty("manufacturer")]
        public string Manufacturer { get; set; } = "not supported";
        [JsonProperty("hardware")]
        public string Hardware { get; set; } = "not supported";
        [JsonProperty("device_name")]
        public string DeviceName { get; set; } = "not supported";
        [JsonProperty("brand")]
        public string Brand { get; set; } = "not supported";
        [JsonProperty("operator")]
        public string Operator { get; set; } = "not supported";
        [JsonProperty("phone_type")]
        public string PhoneType { get; set; } = "not supported";
        [JsonProperty("software_version")]
        public string SoftwareVersion { get; set; } = "not supported";
        /// <summary>
        /// Physical size in inches is kept apart from the pixel counts, dpi and scale below, and
        /// each is sent under its own key.
        /// </summary>
        [JsonProperty("diagonal_inches")]
        public string DiagonalInches { get; set; } = "not supported";
        [JsonProperty("screen_width")]
        public string ScreenWidth { get; set; } = "not supported";
        [JsonProperty("screen_height")]
        public string ScreenHeight { get; set; } = "not supported";
        [JsonProperty("width_inches")]
        public string WidthInches { get; set; } = "not supported";
        [JsonProperty("height_inches")]
        public string HeightInches { get; set; } = "not supported";
        [JsonProperty("width_pixels")]
        public string WidthPixels { get; set; } = "not supported";
        [JsonProperty("height_pixels")]
        public string HeightPixels { get; set; } = "not supported";
        [JsonProperty("xdpi")]
        public string XDpi { get; set; } = "not supported";
        [JsonProperty("ydpi")]
        public string YDpi { get; set; } = "not supported";
        [JsonProperty("scale")]
        public string Scale { get; set; } = "not supported";
        [JsonProperty("orientation")]
        public string Orientation { get; set; } = "not supported";
        [JsonProperty("time_zone")]
        public string TimeZone { get; set; } = "not supported";
        /// <summary>
        /// The three memory fields have no unit fixed by this type, so the code that fills them
        /// decides both the unit and the format.
        /// </summary>
        [JsonProperty("total_device_memory")]
        public string TotalDeviceMemory { get; set; } = "not supported";
        [JsonProperty("total_app_memory")]
        public string TotalAppMemory { get; set; } = "not supported";
        [JsonProperty("free_app_memory")]
        public string FreeAppMemory { get; set; } = "not supported";
        [JsonProperty("max_app_memory")]
        public string MaxAppMemory { get; set; } = "not supported";
        [JsonProperty("browser")]
        public string Browser { get; set; } = "not supported";
        [JsonProperty("browser_version")]
        public string BrowserVersion { get; set; } = "not supported";
        [JsonProperty("installer_package_name")]
        public string InstallerPackageName { get; set; } = "not supported";
    }
}

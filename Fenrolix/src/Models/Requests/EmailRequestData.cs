/*
 * Request that sends an email address together with the whole DeviceInfo object. It does this in
 * addition to the separate device fields the base constructor already copied.
 */
using Newtonsoft.Json;
using Fenrolix.Helpers;

namespace Fenrolix.Models.Requests
{
    public class EmailRequestData : BaseRequestData
    {
        public EmailRequestData()
        {
            var deviceHelper = SafeServiceContainer.Resolve<Interfaces.IDeviceHelper>();
            // Runs after the base constructor, so the helper is resolved and queried a second
            // time. DeviceInfo is null whenever the helper returns no info.
            DeviceInfo = deviceHelper.GetDeviceInfo();
        }

        /// <summary>
        /// обьект с информацией об устройстве 
        /// </summary>
        [JsonProperty("device_info")]
        public DeviceInfo DeviceInfo { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }
    }
}

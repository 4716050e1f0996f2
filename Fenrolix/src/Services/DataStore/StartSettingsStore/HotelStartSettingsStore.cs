/*
 * Holds the hotel form's start settings. This is the hotel config, read from the stored settings
 * JSON each time the base class applies it, alongside the base's traveller lists.
 */
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Models.Response.SettingsResponse;
using Fenrolix.Models.SettingsConfig;

namespace Fenrolix.Services.DataStore.StartSettingsStore
{
    public class HotelStartSettingsStore : BaseStartSettingsStore
    {
        public static HotelStartSettingsStore Instance { get; } = new HotelStartSettingsStore();

        protected override int FormModeId => (int)FormMode.Hotel;

        public HotelConfig Config { get; set; }

        protected override void ApplySettings(string json)
        {
            base.ApplySettings(json);
            Config = FenrolixJsonConvert.DeserializeObject<HotelSettingsResponse>(json).Config;
        }
    }
}

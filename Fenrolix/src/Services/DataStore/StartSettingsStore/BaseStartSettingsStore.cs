using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.Response.SettingsResponse;
using Fenrolix.Services.DataStore.SiteStores;

namespace Fenrolix.Services.DataStore.StartSettingsStore
{
    /// <summary>
    /// Base of the per-form start settings stores: the form's settings come from the backend, are
    /// kept in start_settings until their next_update_time, and the form's sites are refreshed with
    /// them.
    /// </summary>
    public abstract class BaseStartSettingsStore : SitesSettingsStore
    {
        /// <summary>
        /// Form modes that have run a search since the app started.
        /// </summary>
        public static Dictionary<int, bool> WasSearch { get; } = new Dictionary<int, bool>();

        public static BaseStartSettingsStore[] All => new BaseStartSettingsStore[]
        {
            FlightStartSettingsStore.Instance, CarStartSettingsStore.Instance, CruiseStartSettingsStore.Instance,
            HotelStartSettingsStore.Instance, PackageStartSettingsStore.Instance
        };

        protected abstract int FormModeId { get; }

        /// <summary>
        /// The traveller types of every list in the settings.
        /// </summary>
        public List<TravelerType> TravellersList { get; set; }

        /// <summary>
        /// The settings' traveller lists, one per form the travellers are for.
        /// </summary>
        public List<Models.Travelers> Travellers { get; set; }

        /// <summary>
        /// Loads the settings when they are not ready yet; true once they are.
        /// </summary>
        public async Task<bool> CheckIfSettingsPrepare()
        {
            if (!IsPrepared)
                await GetSetingsAsync();
            return IsPrepared;
        }

        public Task GetSetingsAsync()
        {
            return UpdateSettings(false);
        }

        /// <summary>
        /// Asks the backend unless the stored settings are still valid on a production build with
        /// developer mode off; overrideValidTill asks in any case. Stored settings stay in use when
        /// the backend fails.
        /// </summary>
        public async Task UpdateSettings(bool overrideValidTill)
        {
            // One update at a time per form: the start's update and a form's would both insert the settings row.
            await _updating.WaitAsync();
            try { await UpdateSettingsOnce(overrideValidTill); }
            finally { _updating.Release(); }
        }

        private readonly System.Threading.SemaphoreSlim _updating = new System.Threading.SemaphoreSlim(1, 1);

        private async Task UpdateSettingsOnce(bool overrideValidTill)
        {
            Error = null;
            var stored = await Db.Connection.Table<StartSettings>().Where(s => s.FormMode == FormModeId).FirstOrDefaultAsync();

            if (stored == null || overrideValidTill || stored.ValidTill <= DateTime.UtcNow ||
                !SafeServiceContainer.Resolve<IPlatformDetails>().IsProduction() || DeveloperOptions.DEVELOPER_MODE)
            {
                var request = new SettingsRequestData
                {
                    CurrentDate = stored == null ? 0 : (int)DateTimeHelper.DateToTimestampSeconds(DateTime.SpecifyKind(stored.Updated, DateTimeKind.Utc)),
                    SettingsVersion = stored?.SettingsVersion ?? 0
                };
                HandleRequestService.Instance.PostRequested = null;
                var result = await HandleRequestService.Instance.HandleSettingsRequest(FormModeId, request);
                var data = result.ResponseObject?.Data;

                if (result.ResponseObject?.Success == true && data != null)
                {
                    var response = data.ToObject<BaseSettingsResponse>();
                    stored = stored ?? new StartSettings { FormMode = FormModeId };
                    stored.JsonString = data.ToString(Newtonsoft.Json.Formatting.None);
                    stored.Updated = DateTime.UtcNow;
                    stored.ValidTill = result.ResponseObject.ValidTill ?? DateTime.UtcNow;
                    stored.SettingsVersion = response.SettingsVersion;
                    stored.ListSitesHashTime = response.ListSitesHashTime;
                    stored.PrepareRequestHashTime = response.PrepareRequestHashTime;
                    if (stored.Id == 0)
                        await Db.Connection.InsertAsync(stored);
                    else
                        await Db.Connection.UpdateAsync(stored);
                }
                else
                {
                    Error = result.ResponseError;
                }
            }

            if (stored == null)
                return;

            var settingsError = Error;
            await UpdateListSites(FormModeId, overrideValidTill);
            GetListSitesAsync(FormModeId);
            Error = settingsError ?? Error;

            SettingsVersion = stored.SettingsVersion;
            ApplySettings(stored.JsonString);
            IsPrepared = true;
        }

        /// <summary>
        /// Takes the form's lists from the stored settings JSON.
        /// </summary>
        protected virtual void ApplySettings(string json)
        {
            Travellers = FenrolixJsonConvert.DeserializeObject<BaseSettingsResponse>(json).Travellers ?? new List<Models.Travelers>();
            TravellersList = Travellers.SelectMany(t => t.TravelersList ?? new List<TravelerType>()).ToList();
        }

        /// <summary>
        /// A form's own copy of the traveller types for travellers of that form mode, counts at
        /// their defaults.
        /// </summary>
        public List<TravelerType> NewTravellers(FormMode formMode)
        {
            var travellers = Travellers?.FirstOrDefault(t => t.TypeId == (int)formMode)?.TravelersList ?? new List<TravelerType>();
            return FenrolixJsonConvert.DeserializeObject<List<TravelerType>>(FenrolixJsonConvert.SerializeObject(travellers));
        }

        /// <summary>
        /// Sends every form's stored settings and sites versions; the forms the backend marks as
        /// outdated are refreshed at once, ignoring their valid till.
        /// </summary>
        public static async Task CriticalUpdate()
        {
            var stores = All;
            var updateData = new List<UpdateData>();
            foreach (var store in stores)
            {
                var settings = await Db.Connection.Table<StartSettings>().Where(s => s.FormMode == store.FormModeId).FirstOrDefaultAsync();
                var sites = SitesSettingsDbStore.GetSettingsForPlugin(store.FormModeId)?.StartSitesSettings;
                updateData.Add(new UpdateData { IdPlugin = store.FormModeId, SettingsVersion = settings?.SettingsVersion ?? 0, SiteVersion = sites?.SettingsSitesVersion ?? 0 });
            }

            HandleRequestService.Instance.PostRequested = null;
            var result = await HandleRequestService.Instance.HandleCriticalUpdateRequest(new CriticalUpdateRequest
            {
                UpdateData = updateData,
                DontUseClassJs = SafeServiceContainer.Resolve<IPlatformDetails>().DontUseClassJs()
            });
            var data = result.ResponseObject?.Data;
            if (data == null)
                return;

            foreach (var store in stores)
            {
                if (data.NeedUpdateSettings)
                    await store.UpdateSettings(true);
                else if (data.NeedUpdateSites)
                    await store.UpdateListSites(store.FormModeId, true);
            }
        }
    }
}

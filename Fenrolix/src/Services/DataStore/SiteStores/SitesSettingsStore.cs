/*
 * Holds one plugin's site settings in memory and refreshes them from the server. GetListSitesAsync
 * reads the database and copies the result into SitesList and StartSitesSettings through Prepare.
 * UpdateListSites skips the request while cached settings are valid in production. Otherwise it
 * sends the stored version and writes the response in one transaction through PrepareSitesForDb
 * and SitesSettingsDbStore.InsertOrUpdateSettings. UpdateListSites changes only the database and
 * Error, not SitesList, so callers read the data back with GetListSitesAsync.
 */
using System;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.Response;
using Fenrolix.Models.SitesModels;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenrolix.Services.DataStore.SiteStores
{
    public class SitesSettingsStore
    {
        public List<SiteSettings> SitesList { get; set; } = new List<SiteSettings>();

        public Models.StartSitesSettings StartSitesSettings { get; set; } = new Models.StartSitesSettings();
        public Error Error { get; set; }

        public bool IsPrepared { get; set; }

        public int SettingsVersion { get; set; }

        /// <summary>
        /// One request object is reused across calls, so every field is set again on each update.
        /// </summary>
        protected SitesSettingsRequestData Data { get; set; } = new SitesSettingsRequestData();

        public void GetListSitesAsync(int formModeId)
        {
            Error = null;

            var startSitesSettings = SitesSettingsDbStore.GetSettingsForPlugin(formModeId);

            if (startSitesSettings?.StartSitesSettings != null)
                Prepare(startSitesSettings);
        }

        public async Task UpdateListSitesAsync(int formModeId)
        {
            Error = null;
            await UpdateListSites(formModeId);
        }

        /// <summary>
        /// Any exception from the update is caught and discarded, so this never throws.
        /// </summary>
        public async Task RewriteListSitesAsync(int formModeId)
        {
            try
            {
                await UpdateListSitesAsync(formModeId);
            }
            catch (Exception)
            {
            }
        }

        public async Task UpdateListSites(int formModeId, bool criticalUpdate = false)
        {
            Data.IdPlugin = formModeId;
            Data.DontUseClassJs = SafeServiceContainer.Resolve<IPlatformDetails>().DontUseClassJs();

            DateTime validTill = DateTime.MinValue;
            Models.StartSitesSettings tempStartSitesSettings = null;

            var startSitesSettings = SitesSettingsDbStore.GetSettingsForPlugin(formModeId);

            if (startSitesSettings?.StartSitesSettings != null)
            {
                tempStartSitesSettings = startSitesSettings.StartSitesSettings;
                validTill = startSitesSettings.StartSitesSettings.ValidTill;
                // A stored version of 0 is sent as 0, so the server treats the request as having
                // no cached data.
                Data.PluginDataVersion = startSitesSettings.StartSitesSettings.SettingsSitesVersion;
            }
            else
            {
                startSitesSettings = new StartSettingsSiteObject();
                // Nothing stored: no version from an earlier request may be sent.
                Data.PluginDataVersion = 0;
            }

            // The request is skipped only when settings are stored, ValidTill is still ahead, the
            // build is production, developer mode is off, and criticalUpdate is false. For
            // example, a ValidTill one hour ahead returns here, while criticalUpdate true always
            // sends the request.
            if (tempStartSitesSettings != null && validTill > DateTime.UtcNow &&
                SafeServiceContainer.Resolve<IPlatformDetails>().IsProduction() && !DeveloperOptions.DEVELOPER_MODE && criticalUpdate == false)
                return;

            HandleRequestService.Instance.PostRequested = null;
            var result = await HandleRequestService.Instance.HandleSettingsSitesRequest(Data);

            // A failed request leaves the database untouched and only sets Error.
            if (result.ResponseObject == null || !result.ResponseObject.Success)
            {
                Error = result.ResponseError;
                return;
            }

            await Db.Connection.RunInTransactionAsync(tran =>
            {
                PrepareSitesForDb(result.ResponseObject, startSitesSettings, formModeId, tran);
                tran.Commit();
            });
        }

        public StartSettingsSiteObject PrepareSitesForDb(BaseResponse<SettingsSitesResponse> settingsSitesResult, StartSettingsSiteObject startSettingsSiteObject, int formModeId, SQLiteConnection connection)
        {
            // Reads the start settings again inside the transaction by FormMode. When none exist,
            // a new object with Id 0 is created, which InsertOrUpdateStartSitesSettings later
            // inserts.
            var startSitesSettings = connection.Table<Fenrolix.Models.StartSitesSettings>().FirstOrDefault(s => s.FormMode.Equals(formModeId));
            if (startSitesSettings == null)
            {
                startSitesSettings = new Fenrolix.Models.StartSitesSettings();
                startSitesSettings.FormMode = formModeId;
            }

            // When there is no Data but a ValidTill came back, only the stored ValidTill is
            // updated, so the cache counts as fresh until then. Error is set to "Empty data" even
            // though the request succeeded, and the object is returned unchanged.
            if (settingsSitesResult?.Data == null)
            {
                if (settingsSitesResult != null)
                {
                    if (settingsSitesResult.ValidTill != null && startSitesSettings.FormMode > 0)
                    {
                        startSitesSettings.ValidTill = settingsSitesResult.ValidTill.Value;
                        SitesSettingsDbStore.InsertOrUpdateStartSitesSettings(startSitesSettings, connection);
                    }
                }
                Error = new Error { Message = "Empty data" };
                return startSettingsSiteObject;
            }

            var settingsSitesResponse = settingsSitesResult.Data;

            // Updated feeds the time shown by GetAllSettingsSitesVersion. If the response has no
            // ValidTill, the previous ValidTill is kept.
            startSitesSettings.Updated = DateTime.UtcNow;

            if (settingsSitesResult.ValidTill != null)
                startSitesSettings.ValidTill = settingsSitesResult.ValidTill.Value;

            // The stored version is sent as PluginDataVersion on the next update.
            startSitesSettings.SettingsSitesVersion = settingsSitesResponse.SettingsSitesVersion;
            startSettingsSiteObject.StartSitesSettings = startSitesSettings;

            startSettingsSiteObject.SettingsSitesList = settingsSitesResponse.SitesSettingsList;
            startSettingsSiteObject.FiltersList = settingsSitesResponse.FiltersList;
            startSettingsSiteObject.FiltersForPlugin = settingsSitesResponse.FiltersForPlugin;
            startSettingsSiteObject.FiltersSiteList = settingsSitesResponse.FiltersSiteList;
            startSettingsSiteObject.ScriptOptionsList = settingsSitesResponse.OptionsList;
            startSettingsSiteObject.ScriptsList = settingsSitesResponse.ScriptList;

            SitesSettingsDbStore.InsertOrUpdateSettings(startSettingsSiteObject, connection, formModeId);

            return startSettingsSiteObject;
        }

        /// <summary>
        /// Null input leaves the current lists unchanged.
        /// </summary>
        protected virtual void Prepare(StartSettingsSiteObject startSitesSettings)
        {
            if (startSitesSettings == null)
                return;

            SitesList = startSitesSettings.SettingsSitesList;

            StartSitesSettings = startSitesSettings.StartSitesSettings;
        }
    }

    /// <summary>
    /// Bundles a plugin's start settings with its site, filter and script lists for a single
    /// InsertOrUpdateSettings call.
    /// </summary>
    public class StartSettingsSiteObject
    {
        public Fenrolix.Models.StartSitesSettings StartSitesSettings { get; set; }
        public List<SiteSettings> SettingsSitesList { get; set; }
        public List<ScriptOptions> ScriptOptionsList { get; set; }
        public List<Script> ScriptsList { get; set; }
        public List<FilterSite> FiltersSiteList { get; set; }
        public List<Filter> FiltersList { get; set; }
        public List<string> FiltersForPlugin { get; set; }
    }
}

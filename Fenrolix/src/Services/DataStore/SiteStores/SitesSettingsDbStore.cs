/*
 * Reads and writes a plugin's site settings in SQLite. InsertOrUpdateSettings is the write path:
 * it takes the caller's connection, usually a transaction, and writes the start settings, the site
 * list, and then filters and scripts through the sibling stores. The site list is replaced by mark
 * and sweep: rows are flagged invalid, incoming rows are upserted, and rows still flagged are
 * deleted. The read methods go through the shared Db.Connection and return null after a logged
 * SQLiteException. NeedRefreshSettings and GetAllSettingsSitesVersion report on the stored
 * StartSitesSettings rows.
 */
using Fenrolix.Enums;
using Fenrolix.Models.SitesModels;
using System;

namespace Fenrolix.Services.DataStore.SiteStores
{
    using Helpers;
    using SQLite;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public static class SitesSettingsDbStore
    {
        /// <summary>
        /// Inserts or updates settings sites
        /// </summary>
        /// <param name="settingsSites"></param>
        /// <param name="connection"></param>
        public static void InsertOrUpdateSettingsSites(List<SiteSettings> settingsSites, SQLiteConnection connection, int idPlugin)
        {
            try
            {
                // A null or empty list returns before anything is marked, so the stored rows are
                // kept as they are.
                if (settingsSites == null || settingsSites.Count == 0)
                    return;

                // Flags rows of this plugin and rows with id_plugin 0. For idPlugin 2, rows with
                // id_plugin 2 or 0 get valid = 0.
                SetNotValidDbRows("settings_sites", connection, idPlugin);

                foreach (var settingsSite in settingsSites)
                {
                    settingsSite.CreateId();

					// The lookup is by IdSite across all plugins, with no filter on IdPlugin.
					var existing = connection.Table<SiteSettings>().FirstOrDefault(s => s.IdSite.Equals(settingsSite.IdSite));

                    if (existing != null)
                    {
                        // Reusing the stored Id makes Update hit the existing row. Clicked and
                        // ClickedFormHash are taken from the stored row, replacing the incoming
                        // values.
                        settingsSite.Id = existing.Id;
                        settingsSite.Clicked = existing.Clicked;
                        settingsSite.ClickedFormHash = existing.ClickedFormHash;
                        connection.Update(settingsSite);
                    }
                    else
                        connection.Insert(settingsSite);
                }

                // Deletes only rows still at valid = 0, so the surviving rows are those the loop
                // rewrote with a nonzero valid value. That includes shared id_plugin 0 rows.
                DeleteNotValidDbRows("settings_sites", connection, idPlugin);
            }
            catch (SQLiteException ex)
            {
                Logger.LogError(ex, "SitesSettingsDbStore");
            }
        }

        /// <summary>
        /// The table name is formatted into the SQL text, while the plugin id is bound as a
        /// parameter.
        /// </summary>
        public static void SetNotValidDbRows(string tableName, SQLiteConnection connection, int idPlugin)
        {
            string sql = string.Format("UPDATE {0} SET valid = 0 WHERE id_plugin = ? OR id_plugin = 0", tableName);
            connection.Execute(sql, idPlugin);
        }

        public static void DeleteNotValidDbRows(string tableName, SQLiteConnection connection, int idPlugin)
        {
            string sql = string.Format("DELETE FROM {0} WHERE (id_plugin = ? OR id_plugin = 0) AND valid = 0", tableName);
            connection.Execute(sql, idPlugin);
        }

        /// <summary>
        /// Loads the rows first on the shared connection, then deletes each one inside a
        /// transaction. If an SQLiteException occurs, the transaction is rolled back and the error
        /// is logged.
        /// </summary>
        public static async void DeleteSitesForPlugin(int formMode)
        {
            List<SiteSettings> settingsSites = GetSitesForPlugin(formMode);

            await Db.Connection.RunInTransactionAsync(tran =>
            {
                try
                {
                    foreach (SiteSettings settingsSite in settingsSites)
                        tran.Delete(settingsSite);
                }
                catch (SQLiteException ex)
                {
                    tran.Rollback();

                    Logger.LogError(ex, "Db");
                }
            });
        }


        /// <summary>
        /// Inserts or updates settings
        /// </summary>
        /// <param name="settingsObject"></param>
        /// <param name="connection"></param>
        /// <param name="formModeId"></param>
        public static void InsertOrUpdateSettings(StartSettingsSiteObject settingsObject, SQLiteConnection connection, int formModeId)
        {
            if (settingsObject == null)
                return;

            try
            {
                InsertOrUpdateStartSitesSettings(settingsObject.StartSitesSettings, connection);
                InsertOrUpdateSettingsSites(settingsObject.SettingsSitesList, connection, formModeId);

                SitesFiltersDbStore.InsertOrUpdateFilters(settingsObject.FiltersList, connection);
                SitesFiltersDbStore.InsertOrUpdatePluginsFilters(settingsObject.FiltersForPlugin, connection, formModeId);
                SitesFiltersDbStore.InsertOrUpdateSitesFilters(settingsObject.FiltersSiteList, connection, formModeId);

                SitesScriptDbStore.InsertOrUpdateScriptsOptions(settingsObject.ScriptOptionsList, connection, formModeId);
                SitesScriptDbStore.InsertOrUpdateScripts(settingsObject.ScriptsList, connection, formModeId);
            }
            catch (SQLiteException ex)
            {
                Logger.LogError(ex, "SettingsDbStore");
            }
        }

        /// <summary>
        /// Insert or update start sites settings object.
        /// </summary>
        /// <param name="startSitesSettings"></param>
        /// <param name="connection"></param>
        public static void InsertOrUpdateStartSitesSettings(Models.StartSitesSettings startSitesSettings, SQLiteConnection connection)
        {
            // An Id of zero or below marks an object that was never stored, so it is inserted. Any
            // other Id updates the row with that key.
            if (startSitesSettings.Id <= 0)
                connection.Insert(startSitesSettings);
            else
                connection.Update(startSitesSettings);
        }

        /// <summary>
        /// Returns sites by form id.
        /// </summary>
        /// <param name="formMode"></param>
        /// <returns></returns>
        public static List<SiteSettings> GetSitesForPlugin(int formMode)
        {
            try
            {
                // Blocks on the async query; on failure it returns null, not an empty list.
                return Db.Connection
                    .Table<SiteSettings>()
                    .Where(s => s.IdPlugin == formMode)
                    .ToListAsync().GetAwaiter().GetResult();
            }
            catch (SQLiteException ex)
            {
                Logger.LogError(ex, "SitesSettingsDbStore");
            }

            return null;
        }

        /// <summary>
        /// Same as GetSitesForPlugin, but also requires a matching IdType.
        /// </summary>
        public static List<SiteSettings> GetSitesForPluginAndType(int formMode, int idType)
        {
            try
            {
                return Db.Connection
                    .Table<SiteSettings>()
                    .Where(s => s.IdPlugin == formMode && s.IdType == idType)
                    .ToListAsync().GetAwaiter().GetResult();
            }
            catch (SQLiteException ex)
            {
                Logger.LogError(ex, "SitesSettingsDbStore");
            }

            return null;
        }

        /// <summary>
        /// Getn settings and sites for form mode.
        /// </summary>
        /// <param name="formMode"></param>
        /// <returns></returns>
        public static StartSettingsSiteObject GetSettingsForPlugin(int formMode)
        {
            // Returns null unless both the start settings row and the site list were read. An
            // empty site list still yields an object. Only StartSitesSettings and
            // SettingsSitesList are filled; the filter and script lists stay null.
            try
            {
                Models.StartSitesSettings result = Db.Connection.Table<Models.StartSitesSettings>()
                        .Where(s => s.FormMode == formMode).FirstOrDefaultAsync().GetAwaiter().GetResult();

                List<SiteSettings> sitesSettings = GetSitesForPlugin(formMode);

                if (result == null || sitesSettings == null)
                    return null;

                return new StartSettingsSiteObject
                {
                    StartSitesSettings = result,
                    SettingsSitesList = sitesSettings
                };
            }
            catch (SQLiteException ex)
            {
                Logger.LogError(ex, "SitesSettingsDbStore");
            }

            return null;
        }

        /// <summary>
        /// Returns sites versions for each form id
        /// </summary>
        /// <returns></returns>
        public static string GetAllSettingsSitesVersion()
        {
            // Starts with a header line, so a failed read still returns that header plus any lines
            // already built.
            string result = "\nSite's versions:\n";

            try
            {
                List<Fenrolix.Models.StartSitesSettings> startSitesSettingsList = Db.Connection
                    .Table<Fenrolix.Models.StartSitesSettings>()
                    .ToListAsync().GetAwaiter().GetResult();

                foreach (var startSitesSettings in startSitesSettingsList)
                {
                    // Only the five listed form modes produce a line. Any other value hits
                    // continue, which moves to the next row without appending the version.
                    switch (startSitesSettings.FormMode)
                    {
                        case (int)FormMode.Flight:
                            result += "Flight";
                            break;
                        case (int)FormMode.Hotel:
                            result += "Hotel";
                            break;
                        case (int)FormMode.Car:
                            result += "Car";
                            break;
                        case (int)FormMode.Cruise:
                            result += "Cruise";
                            break;
                        case (int)FormMode.Package:
                            result += "Packages";
                            break;
                        default:
                            continue;
                    }

                    // Each line reads as mode name, " - ", version, then Updated formatted as
                    // month, day, hour and minute in parentheses.
                    result += " - " + startSitesSettings.SettingsSitesVersion + " (" + startSitesSettings.Updated.ToString("MMM dd, HH:mm") + ")\n";
                }
            }
            catch (SQLiteException ex)
            {
                Logger.LogError(ex, "SitesSettingsDbStore");
            }

            return result;
        }

        /// <summary>
        /// Returns whether data needed to be refreshed
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool NeedRefreshSettings(int id)
        {
            StartSettingsSiteObject startSitesSettings = GetSettingsForPlugin(id);

            // A refresh is needed when nothing is stored, the read failed, or ValidTill is at or
            // before the current UTC time.
            if (startSitesSettings?.StartSitesSettings == null || startSitesSettings.StartSitesSettings.ValidTill <= DateTime.UtcNow)
            {
                //Need to load settings
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches on the primary key Id and returns null when no row has it.
        /// </summary>
        public static async Task<SiteSettings> GetSiteById(int id)
        {
            return (await Db.Connection.Table<SiteSettings>()
                    .Where(s => s.Id.Equals(id)).ToListAsync().ConfigureAwait(false))?.FirstOrDefault();
        }
    }
}

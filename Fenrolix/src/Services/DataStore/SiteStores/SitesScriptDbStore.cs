/*
 * Writes the script and script option rows of a form's site settings reply: both public methods
 * pass their list and table name to one generic upsert. That upsert marks the form's rows in the
 * table not valid, updates or inserts each sent script with Valid set, then deletes the rows still
 * not valid, so a row left out of the reply is removed.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrolix.Models.SitesModels;
using SQLite;

namespace Fenrolix.Services.DataStore.SiteStores
{
    /// <summary>
    /// Keeps the site scripts and script options of the site settings reply, as
    /// InsertOrUpdateSettingsSites keeps the sites: rows not sent again are deleted.
    /// </summary>
    public static class SitesScriptDbStore
    {
        public static void InsertOrUpdateScriptsOptions(List<ScriptOptions> scriptOptions, SQLiteConnection connection, int formModeId)
        {
            InsertOrUpdate(scriptOptions, connection, formModeId, "script_options");
        }

        public static void InsertOrUpdateScripts(List<Script> scripts, SQLiteConnection connection, int formModeId)
        {
            InsertOrUpdate(scripts, connection, formModeId, "scripts");
        }

        private static void InsertOrUpdate<T>(List<T> scripts, SQLiteConnection connection, int formModeId, string table) where T : ScriptBaseModel, new()
        {
            // A null list leaves the table untouched, while an empty list marks and then deletes
            // all of the form's rows.
            if (scripts == null)
                return;

            SitesSettingsDbStore.SetNotValidDbRows(table, connection, formModeId);

            foreach (var script in scripts)
            {
                script.CreateId();
                // A row is the same script only when site, name, platform type, device type and
                // country all match, so one script sent for two countries keeps two rows.
                var existing = connection.Table<T>().Where(s => s.IdSite == script.IdSite && s.Name == script.Name &&
                    s.PlatformType == script.PlatformType && s.DeviceType == script.DeviceType && s.Country == script.Country).FirstOrDefault();

                // Valid is set on the written object so the final delete spares this row.
                script.Valid = true;
                if (existing != null)
                {
                    script.Id = existing.Id;
                    connection.Update(script);
                }
                else
                    connection.Insert(script);
            }

            SitesSettingsDbStore.DeleteNotValidDbRows(table, connection, formModeId);
        }
    }
}

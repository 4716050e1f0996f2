/*
 * Keeps a local SQLite copy of site queries. InsertOrUpdateSettingsSites upserts a list keyed on
 * IdTestQuery, and GetSitesQueriesForPlugin reads back the rows for one plugin id. Both block on
 * sqlite-net's async API. Both log an SQLiteException rather than throwing it.
 */
using Fenrolix.Helpers;
using SQLite;
using System.Collections.Generic;

namespace Fenrolix.Services.DataStore.SiteQuery
{
    using Fenrolix.Models.Response;

    public static class SitesQueryDbStore
    {
        /// <summary>
        /// Returns at once on null. There is no transaction, so when an SQLiteException stops the
        /// loop, the items already written stay written and the rest are skipped.
        /// </summary>
        public static void InsertOrUpdateSettingsSites(List<SiteQuery> siteQueries)
        {
            if (siteQueries == null)
                return;

            try
            {
                foreach (var siteQuery in siteQueries)
                {
                    // Matches on IdTestQuery only, so a stored row with that value is updated
                    // whatever its plugin.
                    var existing = Db.Connection.Table<SiteQuery>().Where(s => s.IdTestQuery.Equals(siteQuery.IdTestQuery)).FirstOrDefaultAsync().GetAwaiter().GetResult();

                    if (existing == null)
                        Db.Connection.InsertAsync(siteQuery).GetAwaiter().GetResult();
                    else
                    {
                        // Copies the incoming values onto the stored object rather than updating
                        // the incoming one, so the stored row keeps its own primary key.
                        existing.Name = siteQuery.Name;
                        existing.FirstParameter = siteQuery.FirstParameter;
                        existing.SecondParameter = siteQuery.SecondParameter;
                        existing.Notes = siteQuery.Notes;
                        existing.IdPlugin = siteQuery.IdPlugin;
                        existing.IdType = siteQuery.IdType;
                        existing.Json = siteQuery.Json;
                        existing.SitesNamesList = siteQuery.SitesNamesList;
                        existing.IdSitesString = siteQuery.IdSitesString;

                        Db.Connection.UpdateAsync(existing).GetAwaiter().GetResult();
                    }
                }
            }
            catch (SQLiteException ex)
            {
                Logger.LogError(ex, "SettingsDbStore");
            }
        }

        /// <summary>
        /// Returns every row whose IdPlugin equals formMode, an empty list when none match, and
        /// null after a logged SQLiteException.
        /// </summary>
        public static List<SiteQuery> GetSitesQueriesForPlugin(int formMode)
        {
            try
            {
                return Db.Connection
                    .Table<SiteQuery>()
                    .Where(s => s.IdPlugin == formMode)
                    .ToListAsync()
                    .GetAwaiter().GetResult();
            }
            catch (SQLiteException ex)
            {
                Logger.LogError(ex, "SitesQueryDbStore");
            }

            return null;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Fenrolix.Models.Search;

namespace Fenrolix.Services.DataStore
{
    /// <summary>
    /// The searches run (history, price alerts) and the sites opened for each of them (My Picks).
    /// </summary>
    public static class RecentSitesStore
    {
        public static Search Search(int idSearch)
        {
            return Db.Connection.Table<Search>().Where(s => s.Id == idSearch).FirstOrDefaultAsync().Result;
        }

        /// <summary>
        /// The form's searches, the latest first.
        /// </summary>
        public static List<Search> SearchList(int? formModeId)
        {
            return Db.Connection.Table<Search>().Where(s => s.FormMode == formModeId).OrderByDescending(s => s.Updated).ToListAsync().Result;
        }

        public static Search LastQuery(int formModeId)
        {
            return SearchList(formModeId).FirstOrDefault();
        }

        public static List<Search> Persistent()
        {
            return Db.Connection.Table<Search>().Where(s => s.IsPersistent).ToListAsync().Result;
        }

        public static bool HasPersistentQuery()
        {
            return Db.Connection.Table<Search>().Where(s => s.IsPersistent).CountAsync().Result > 0;
        }

        /// <summary>
        /// One row per form hash: a search already stored under the hash is updated.
        /// </summary>
        public static void InsertOrUpdate(Search search)
        {
            var existing = Db.Connection.Table<Search>().Where(s => s.FormHash == search.FormHash).FirstOrDefaultAsync().Result;
            if (existing != null)
                search.Id = existing.Id;

            if (search.Id > 0)
                Db.Connection.UpdateAsync(search).Wait();
            else
                Db.Connection.InsertAsync(search).Wait();
        }

        /// <summary>
        /// One row per search and site: a site opened again for the same search is updated.
        /// </summary>
        public static void InsertOrUpdate(SearchSite searchSite)
        {
            var existing = Db.Connection.Table<SearchSite>()
                .Where(s => s.IdSearch == searchSite.IdSearch && s.IdSettingsSite == searchSite.IdSettingsSite).FirstOrDefaultAsync().Result;
            if (existing != null)
                searchSite.Id = existing.Id;

            if (searchSite.Id > 0)
                Db.Connection.UpdateAsync(searchSite).Wait();
            else
                Db.Connection.InsertAsync(searchSite).Wait();
        }

        public static SearchSite SearchSite(int id)
        {
            return Db.Connection.Table<SearchSite>().Where(s => s.Id == id).FirstOrDefaultAsync().Result;
        }

        /// <summary>
        /// The sites opened for the form's search with this hash.
        /// </summary>
        public static List<SearchSite> SearchSiteListByFormHash(int formHash, int formModeId)
        {
            var search = Db.Connection.Table<Search>().Where(s => s.FormHash == formHash && s.FormMode == formModeId).FirstOrDefaultAsync().Result;
            return search == null ? null : Db.Connection.Table<SearchSite>().Where(s => s.IdSearch == search.Id).ToListAsync().Result;
        }

        /// <summary>
        /// My Picks: the sites opened for the form's searches, the latest search first.
        /// </summary>
        public static List<SearchSite> SearchSitesFromRecentSitesStore(int? formModeId)
        {
            return SearchList(formModeId).SelectMany(s => Db.Connection.Table<SearchSite>().Where(ss => ss.IdSearch == s.Id).ToListAsync().Result).ToList();
        }
    }
}

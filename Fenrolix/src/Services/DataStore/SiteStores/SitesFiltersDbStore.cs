using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fenrolix.Helpers;
using Fenrolix.Models.SitesModels;
using SQLite;

namespace Fenrolix.Services.DataStore.SiteStores
{
    /// <summary>
    /// Keeps the filters of the site settings reply: the filter definitions, the filters each form
    /// uses and the values each site accepts or refuses.
    /// </summary>
    public static class SitesFiltersDbStore
    {
        /// <summary>
        /// Definitions are shared by every form and matched by their unique name.
        /// </summary>
        public static void InsertOrUpdateFilters(List<Filter> filters, SQLiteConnection connection)
        {
            if (filters == null)
                return;

            foreach (var filter in filters)
            {
                var existing = connection.Table<Filter>().Where(f => f.Name == filter.Name).FirstOrDefault();
                if (existing != null)
                {
                    filter.Id = existing.Id;
                    connection.Update(filter);
                }
                else
                    connection.Insert(filter);
            }
        }

        public static void InsertOrUpdatePluginsFilters(List<string> filterNames, SQLiteConnection connection, int formModeId)
        {
            if (filterNames == null)
                return;

            SitesSettingsDbStore.SetNotValidDbRows("filter_plugin", connection, formModeId);

            foreach (var filterName in filterNames)
            {
                var row = connection.Table<FilterPlugin>().Where(f => f.IdPlugin == formModeId && f.FilterName == filterName).FirstOrDefault()
                          ?? new FilterPlugin { IdPlugin = formModeId, FilterName = filterName };
                row.Valid = true;
                if (row.Id > 0)
                    connection.Update(row);
                else
                    connection.Insert(row);
            }

            SitesSettingsDbStore.DeleteNotValidDbRows("filter_plugin", connection, formModeId);
        }

        /// <summary>
        /// One row per site, filter and value; a filter without a value list keeps its content as
        /// the one value.
        /// </summary>
        public static void InsertOrUpdateSitesFilters(List<FilterSite> filterSites, SQLiteConnection connection, int formModeId)
        {
            if (filterSites == null)
                return;

            SitesSettingsDbStore.SetNotValidDbRows("site_filter", connection, formModeId);

            foreach (var filterSite in filterSites)
            {
                filterSite.CreateId();
                foreach (var element in filterSite.FilterList ?? new List<FilterElement>())
                {
                    foreach (var value in element.FilterList?.Count > 0 ? element.FilterList : new List<string> { element.FilterContent })
                    {
                        var row = connection.Table<SiteFilter>().Where(f => f.IdSite == filterSite.IdSite && f.FilterName == element.FilterName &&
                                      f.Value == value && f.IsInclude == element.IsInclude && f.Country == element.Country).FirstOrDefault()
                                  ?? new SiteFilter
                                  {
                                      IdPlugin = filterSite.IdPlugin, SiteName = filterSite.SiteName, IdType = filterSite.IdType, IdSite = filterSite.IdSite,
                                      FilterName = element.FilterName, Value = value, IsInclude = element.IsInclude, Country = element.Country
                                  };
                        row.Valid = true;
                        if (row.Id > 0)
                            connection.Update(row);
                        else
                            connection.Insert(row);
                    }
                }
            }

            SitesSettingsDbStore.DeleteNotValidDbRows("site_filter", connection, formModeId);
        }

        /// <summary>
        /// Whether the site takes a search with this filter data: for each filter the search has,
        /// one of its values must match one of the site's included values, when the site lists
        /// any, and none an excluded one. A filter whose operand is "&lt;=" or "&gt;=" compares
        /// numbers (the search's value against the site's limit), any other compares text. Values
        /// for another country than the user's don't count.
        /// </summary>
        public static bool Accepts(SiteBase site, Dictionary<string, object> filterData)
        {
            var rows = Db.Connection.Table<SiteFilter>().Where(f => f.IdSite == site.IdSite).ToListAsync().Result
                .Where(f => string.IsNullOrEmpty(f.Country) || f.Country == "Any" || f.Country == Settings.CurrentLocationCountry);

            foreach (var filter in rows.GroupBy(f => f.FilterName))
            {
                if (filterData == null || !filterData.TryGetValue(filter.Key, out var data))
                    continue;

                var name = filter.Key;
                var operand = Db.Connection.Table<Filter>().Where(f => f.Name == name).FirstOrDefaultAsync().Result?.Operand;
                var values = data as IEnumerable<string> ?? new[] { Convert.ToString(data, CultureInfo.InvariantCulture) };
                bool Matches(SiteFilter row) => values.Any(v => ValueMatches(operand, v, row.Value));

                if (filter.Any(f => f.IsInclude) && !filter.Where(f => f.IsInclude).Any(Matches) || filter.Where(f => !f.IsInclude).Any(Matches))
                    return false;
            }

            return true;
        }

        private static bool ValueMatches(string operand, string value, string siteValue)
        {
            if (operand != "<=" && operand != ">=")
                return string.Equals(value, siteValue, StringComparison.OrdinalIgnoreCase);

            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) &&
                   double.TryParse(siteValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var limit) &&
                   (operand == "<=" ? number <= limit : number >= limit);
        }
    }
}

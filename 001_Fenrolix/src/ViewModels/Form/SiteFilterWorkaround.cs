using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Fenrolix.Helpers;
using Fenrolix.Models.SitesModels;
using Fenrolix.Services;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// Stands in for SitesFiltersDbStore.Accepts, which throws for every site that has a filter the
    /// search sets: its operand look-up puts the filter group into the query, and sqlite-net binds
    /// the group's rows as values. The rules are the store's, with the filter's name read before
    /// the query. To go, with the GetSites overrides that call it, once the store is fixed.
    /// </summary>
    internal static class SiteFilterWorkaround
    {
        /// <summary>
        /// The form's sites as FormViewModel.GetSites finds them, asked with no filter data so
        /// that the store lets every site through, then filtered here.
        /// </summary>
        public static async Task<bool> GetSites(FormViewModel form, Func<Task<bool>> baseGetSites)
        {
            var filterData = FilterHepler.SiteFilterData;
            FilterHepler.SiteFilterData = null;
            try
            {
                if (!await baseGetSites())
                    return false;
            }
            finally
            {
                FilterHepler.SiteFilterData = filterData;
            }

            form.SettingsSiteModelList = form.SettingsSiteModelList.Where(s => Accepts(s, filterData)).ToList();
            return true;
        }

        private static bool Accepts(SiteBase site, Dictionary<string, object> filterData)
        {
            var rows = Db.Connection.Table<SiteFilter>().Where(f => f.IdSite == site.IdSite).ToListAsync().Result
                .Where(f => string.IsNullOrEmpty(f.Country) || f.Country == "Any" || f.Country == Helpers.Settings.CurrentLocationCountry);

            foreach (var filter in rows.GroupBy(f => f.FilterName))
            {
                var name = filter.Key;
                if (filterData == null || !filterData.TryGetValue(name, out var data))
                    continue;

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

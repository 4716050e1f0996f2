/*
 * Builds the settings screen's choice lists once, in the constructor, from the stored Country
 * rows: a code-to-label map for the current country, a code-to-name map for the home country, and
 * the sorted distinct currency labels. The preferred currency property reads and writes the app
 * setting directly, and the check intervals are a fixed map.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrolix.Models.LocationModels;
using Fenrolix.Services;
using Fenrolix.ViewModels.Base;
using MvvmCross.Navigation;
using AppSettings = Fenrolix.Helpers.Settings;

namespace Fenrolix.ViewModels.Settings
{
    /// <summary>
    /// The settings screen's lists; the screen writes the chosen values to Settings.
    /// </summary>
    public class SettingsViewModel : CommonViewModel
    {
        public SettingsViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            // Result blocks the constructor until the query finishes, so every list is filled
            // before the view model is used.
            var countries = Db.Connection.Table<Country>().OrderBy(c => c.Name).ToListAsync().Result;
            // Only the country whose code equals the last detected location country gets IsAuto
            // true; every other row is set to false.
            countries.ForEach(c => c.IsAuto = c.Code == AppSettings.LastLocationCountry);
            // ToDictionary throws if two rows share a code.
            Countries = countries.ToDictionary(c => c.Code, c => c.ToString());
            HomeCountries = countries.ToDictionary(c => c.Code, c => c.Name);
            // Duplicates are dropped before sorting, e.g. labels EUR, USD, EUR give EUR, USD.
            Currency = countries.Select(c => c.CurrencyLabel).Distinct().OrderBy(c => c).ToList();
        }

        public string CheckIntervalText => "Check price alerts every";
        public string AlwaysShowNotificationText => "Always show notification";
        public string PreferredCurrencyText => "Preferred currency*";
        public string AllowLocationText => "Allow location";
        public string CurrentLocationText => "Current country";
        public string HomeCountryText => "Home country";
        public string NotGuaranteeText => "* Prices in the preferred currency are not guaranteed by every site.";

        public List<string> Currency { get; }

        public string CurrentCurrency
        {
            // Nothing is cached here; each get reads the setting again.
            get { return AppSettings.PreferredCurrency; }
            set { AppSettings.PreferredCurrency = value; }
        }

        /// <summary>
        /// Price alert check intervals in milliseconds; 0 turns the checks off.
        /// </summary>
        public Dictionary<int, string> Intervals { get; } = new Dictionary<int, string>
        {
            { 0, "Never" }, { 600000, "10 minutes" }, { 3600000, "1 hour" }, { 14400000, "4 hours" }, { 43200000, "12 hours" }, { 86400000, "24 hours" }
        };

        /// <summary>
        /// The detected country is marked "(auto)".
        /// </summary>
        public Dictionary<string, string> Countries { get; }

        public Dictionary<string, string> HomeCountries { get; }
    }
}

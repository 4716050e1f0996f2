/*
 * Static helpers for invariant-culture number and text formatting, an upgrade prompt driven by a
 * stored message, spotting jQuery calls in scripts, picking the URL to load for a site result, and
 * an email pattern check. CleanUpdateInfo clears the stored upgrade message once the build date
 * from DialogService.BuildInfo is later than the stored date, and from then on
 * CheckIfAppIsUpToDate stops prompting.
 */
using System;
using System.Collections.Generic;
using Fenrolix.Models;
using Fenrolix.Models.Response;
using Fenrolix.Services;
using Fenrolix.Interfaces;

namespace Fenrolix.Helpers
{
    public static class Utils
    {
        public static string FormatInvariant(int source)
        {
            return source.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string FormatInvariant(string source, params object[] param)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, source, param);
        }

        public static string FormatInvariant(long source)
        {
            return source.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns true when no upgrade message is stored; otherwise it shows the message, with an
        /// action that opens the app's market page, and returns false.
        /// </summary>
        public static bool CheckIfAppIsUpToDate()
        {
            if (string.IsNullOrEmpty(Settings.UpgradeMessage))
                return true;

            var ui = SafeServiceContainer.Resolve<IUserInteraction>();

            ui.Alert(Settings.UpgradeMessage, new Action(() =>
            {
                var deviceHelper = SafeServiceContainer.Resolve<IDeviceHelper>();
                deviceHelper.OpenBrowser(SafeServiceContainer.Resolve<IDeviceHelper>().AppUrlForMarket());
                return;
            }), "", "Ok");

            return false;
        }

        public static void CleanUpdateInfo()
        {
            var buildInfo = DialogService.BuildInfo();

            if (!string.IsNullOrEmpty(Settings.UpgradeMessageBuildDate))
            {
                DateTime installedBuildDate;
                // If a date fails to parse it stays DateTime.MinValue, so an unparsable stored
                // date is cleared by any parsed build date.
                DateTime.TryParse(Settings.UpgradeMessageBuildDate, out installedBuildDate);
                DateTime availableBuildDate;
                DateTime.TryParse(buildInfo.BuildDate, out availableBuildDate);

                if (availableBuildDate > installedBuildDate)
                {
                    Settings.UpgradeMessage = string.Empty;
                    Settings.UpgradeMessageBuildDate = string.Empty;
                }
            }
        }

        /// <summary>
        /// The check is case-sensitive and tries every symbol and bracket pair, for example "$('",
        /// "jQuery(\"" or "$.".
        /// </summary>
        private static bool HasJquerySelector(string str)
        {
            List<string> jquerySymbols = new List<string>() { "$", "jQuery" };
            List<string> brackets = new List<string>() { "(\"", "('", "." };
            foreach (var symbol in jquerySymbols)
            {
                foreach (var bracket in brackets)
                {
                    if (str.Contains(symbol + bracket))
                        return true;
                }
            }

            return false;
        }

        public static bool ScriptNeedJquery(string script)
        {
            // A script that already calls super.connectjQuery() is reported as not needing jQuery.
            return (HasJquerySelector(script) && !script.Contains("super.connectjQuery()"));
        }

        public static string FormatUrl(ResultSite resultSiteModel)
        {
            string formatedUrl;
            // When the script is skipped, DefaultUrl is preferred and Url is the fallback.
            if (resultSiteModel.DontRunScript)
            {
                formatedUrl = string.IsNullOrEmpty(resultSiteModel.DefaultUrl) ? resultSiteModel.Url : resultSiteModel.DefaultUrl;
            }
            else
            {
                formatedUrl = resultSiteModel.Url;
            }

            // On Android the shared blank page is swapped for the bundled local asset.
            if (formatedUrl.Equals("https://api.sample.example/blank.html") && Resolver.IsAndroid)
            {
                formatedUrl = "file:///android_asset/blank.html";
            }

            return formatedUrl;
        }

        public static bool IsValidEmail(string strIn)
        {
            return System.Text.RegularExpressions.Regex.Match(strIn, "^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,3})+)$").Success;
        }
    }
}

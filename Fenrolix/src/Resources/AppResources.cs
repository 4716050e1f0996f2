/*
 * Holds the English user-facing strings as static read-only properties, each returning a fixed
 * literal.
 */
namespace Fenrolix.Resources
{
    /// <summary>
    /// The app's user-facing strings.
    /// </summary>
    public static class AppResources
    {
        /// <summary>
        /// Properties, unlike const fields, are not copied into calling assemblies at compile time,
        /// so changing a text here needs no rebuild of its callers.
        /// </summary>
        public static string SendQuery => "Send query";
        public static string Search => "Search";
        public static string Recent => "Recent";
        public static string MyPicks => "My Picks";
        public static string ClearAll => "Clear all";
        public static string ClearCurrent => "Clear current";
        public static string Back => "Back";
        public static string Reload => "Reload";
        public static string Go => "Go";
        public static string Travelers => "Travelers";
        public static string NoSitesFound => "No sites found";
        public static string DontShowThisAgain => "Don't show this again";
        public static string PickSiteSearch => "Pick a site to search";
        public static string NoSearches => "No recent searches";
    }
}

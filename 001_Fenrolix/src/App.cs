namespace Fenrolix
{
    /// <summary>
    /// App-wide state shared by the core and the platform views.
    /// </summary>
    public class App
    {
        /// <summary>
        /// Saved search to reopen on start (from a notification); 0 means none.
        /// </summary>
        public static int IdQuery { get; set; }

        public static bool TwoWindowMode { get; set; }

        public static bool DoNotOpenWebView { get; set; }

        public static string SiteNamePersistant { get; set; }
    }
}

using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using MvvmCross.Droid.Support.V7.AppCompat;

namespace Fenrolix.Droid
{
    /// <summary>
    /// App-wide state shared by the activity, the fragments and the helpers for the life of the
    /// process. As the Application it registers the MvvmCross Setup.
    /// </summary>
    [Application]
    public class AppFenrolix : MvxAppCompatApplication<Setup, App>
    {
        /// <summary>
        /// The two web views on screen (left and right pane) are always kept.
        /// </summary>
        private const int MinWebViews = 2;

        private const int MaxWebViewsLimit = 10;

        private const int DefaultMaxWebViews = 5;

        private static readonly object WebViewsLock = new object();

        /// <summary>
        /// Set while the system WebView is older than the app supports; forms stay closed then.
        /// </summary>
        public static bool AppIsLockedDueToMinWebViewVersion { get; set; }

        /// <summary>
        /// Browser name and version from the WebView's user agent, e.g. "Chrome", "74.0.3729.157"
        /// and "74".
        /// </summary>
        public static string Browser { get; set; }

        public static string BrowserVersion { get; set; }

        public static string BrowserVersionMajor { get; set; }

        public static string InstallerPackageName { get; set; }

        public static PackageInfo PackageInfo { get; set; }

        /// <summary>
        /// The last orientation seen; null until the first layout or configuration change.
        /// </summary>
        public static Orientation? CurrentOrientation { get; set; }

        /// <summary>
        /// Set when the activity comes back from saved state, and cleared by the form that acts on
        /// it.
        /// </summary>
        public static bool Restored { get; set; }

        /// <summary>
        /// Set while a form is being opened, so a second tap does not open another one.
        /// </summary>
        public static bool ViewIsOpening { get; set; }

        /// <summary>
        /// How many site web views are kept alive before the oldest hidden one is closed. Memory
        /// pressure lowers it down to 2; each site opened while memory is fine raises it up to 10.
        /// </summary>
        public static int MaxWebViews { get; private set; } = DefaultMaxWebViews;

        /// <summary>
        /// Takes the orientation from the size of the main container: wider than high is
        /// landscape, otherwise portrait.
        /// </summary>
        public static void InitCurrentOrientation(int width, int height)
        {
            CurrentOrientation = width > height ? Orientation.Landscape : Orientation.Portrait;
        }

        public static void DecreaseMaxWebViews()
        {
            lock (WebViewsLock)
            {
                if (MaxWebViews > MinWebViews)
                {
                    MaxWebViews--;
                }
            }
        }

        public static void EncreaseMaxWebViews()
        {
            lock (WebViewsLock)
            {
                if (MaxWebViews < MaxWebViewsLimit)
                {
                    MaxWebViews++;
                }
            }
        }
    }
}

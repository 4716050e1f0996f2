/*
 * Static Android helpers. One returns the system memory snapshot. Another, below API 24, reads the
 * major version of the installed Android System WebView package. If that version is under 49, it
 * sets a global lock flag and can show a dialog whose OK button asks the current MainActivity to
 * start the WebView update intent.
 */
using System;
using Android.App;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Fenrolix.Helpers;
using Android.Content;
using Android.Content.PM;

namespace Fenrolix.Droid.Helpers
{
    public static class AndroidUtils
    {
        public static ActivityManager.MemoryInfo AvailableMemory()
        {
            var activityManager = Application.Context.GetSystemService(Context.ActivityService) as ActivityManager;
            var memoryInfo = new ActivityManager.MemoryInfo();
            if (activityManager == null)
            {
                // Without an ActivityManager, the returned MemoryInfo is never filled and keeps
                // its default values.
                return memoryInfo;
            }
            activityManager.GetMemoryInfo(memoryInfo);
            return memoryInfo;
        }

        public static void CheckWebViewVersion(Context context, bool showDialog)
        {
            // On API 24 and above this returns at once and leaves the lock flag unchanged.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24) return;
            try
            {
                var info = context.PackageManager.GetPackageInfo("com.google.android.webview", 0);
                var webViewVersion = info != null ? info.VersionName : string.Empty;
                if (!string.IsNullOrEmpty(webViewVersion))
                {
                    // Only the first dotted part counts. For example "48.0.2564.106" gives "48",
                    // which is below 49 and locks the app.
                    var version = webViewVersion.Split('.');
                    if (!string.IsNullOrEmpty(version[0]))
                    {
                        if (int.Parse(version[0]) < 49)
                        {
                            AppFenrolix.AppIsLockedDueToMinWebViewVersion = true;
                            if (showDialog)
                            {
                                ShowWebViewUpdateMessage(context);
                            }
                        }
                        else
                        {
                            // Versions of 49 or more clear a lock set by an earlier check.
                            AppFenrolix.AppIsLockedDueToMinWebViewVersion = false;
                        }
                    }
                }
            }
            catch (PackageManager.NameNotFoundException e)
            {
                // If the package is not installed, the lock flag keeps its previous value and the
                // event is only logged.
                Logger.LogDiagnostic("Package com.google.android.webview is missed: " + e.Message, "MainActivity");
            }
        }

        private static void ShowWebViewUpdateMessage(Context context)
        {
            new AlertDialog.Builder(context).SetMessage("Your device is using an unsupported version of a required component. Please update Android System WebView from the Google Play Store.").SetPositiveButton("Ok", (sender, args) =>
            {
                // The OK handler calls the dismiss handler directly with null arguments, so those
                // arguments are never read.
                DialogUpdateWebViewOnDismissEvent(null, null);
            }).Create().Show();
        }

        private static void DialogUpdateWebViewOnDismissEvent(object sender, EventArgs eventArgs)
        {
            // Does nothing unless the current top activity is a MainActivity.
            var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as MainActivity;
            activity?.StartWebViewUpdateIntent();
        }
    }
}

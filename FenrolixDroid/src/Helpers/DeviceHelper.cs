/*
 * Supplies device details to shared code. GetDeviceInfo builds one DeviceInfo with the fixed facts
 * (OS, SDK, CPU text, idiom, install times) and caches it in a field. Every call then overwrites
 * the changing fields (time zone, display metrics, memory, telephony, browser) on that same
 * object, so every caller holds the same instance. Each group of reads has its own catch that
 * writes "null" and logs, and an outer catch still returns whatever was built. The class also
 * chooses a store URL, sets the HTTP connection limit and opens links in a browser.
 */
using System;
using System.Globalization;
using System.Net;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Telephony;
using Android.Util;
using Java.Lang;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Plugin.Connectivity;
using Exception = Java.Lang.Exception;
using Object = Java.Lang.Object;
using Runtime = Java.Lang.Runtime;
using String = Java.Lang.String;
using System.Threading;

namespace Fenrolix.Droid.Helpers
{
    public class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Created on the first GetDeviceInfo call, then changed in place by later calls.
        /// </summary>
        private DeviceInfo _deviseInfo;

        public string DeviceName()
        {
            return Android.OS.Build.Model;
        }

        public string DeviceLanguage()
        {
            return Java.Util.Locale.Default?.Language;
        }

        public string AppUrlForMarket()
        {
            // Uses the market-scheme URL when some activity can open it, and otherwise the HTTP
            // store URL. Both formats are filled with the package name.
            var googlePlayUrlWithScheme = string.Format(Constants.AndroidMarketUrl, global::Android.App.Application.Context.PackageName);
            if (CanHandleSchema(googlePlayUrlWithScheme))
            {
                return googlePlayUrlWithScheme;
            }
            return string.Format(Constants.AndroidMarketHttpUrl, global::Android.App.Application.Context.PackageName);
        }

        private static bool CanHandleSchema(string url)
        {
            // With no current MainActivity this returns false, so AppUrlForMarket falls back to
            // the HTTP URL.
            var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as MainActivity;
            if (activity != null)
            {
                var uri = Android.Net.Uri.Parse(url);
                var intent = new Intent(Intent.ActionView, uri);
                return intent.ResolveActivity(activity.PackageManager) != null;
            }
            return false;
        }

        public DeviceInfo GetDeviceInfo()
        {
            try
            {
                // These fields are set only on the first call, and later calls do not refresh
                // them.
                if (_deviseInfo == null)
                {
                    _deviseInfo = new DeviceInfo()
                    {
                        OsVersion = Android.OS.Build.VERSION.Release,
                        Sdk = Android.OS.Build.VERSION.Sdk,
                        Hardware = CpuInfo(),
                        DeviceIdiom = Application.Context.Resources.GetBoolean(Resource.Boolean.isTablet)
                            ? DeviceIdiom.Tablet
                            : DeviceIdiom.Phone,
                        Manufacturer = Android.OS.Build.Manufacturer,
                        Brand = Android.OS.Build.Brand,
                        SoftwareVersion = "Android",
                        InstallerPackageName = AppFenrolix.InstallerPackageName,
                        FirstInstallTime = DateTimeHelper.TimestamtToDateString(AppFenrolix.PackageInfo.FirstInstallTime),
                        LastUpdateTime = DateTimeHelper.TimestamtToDateString(AppFenrolix.PackageInfo.LastUpdateTime)
                    };
                }

                _deviseInfo.TimeZone = Java.Util.TimeZone.Default.ID;
                _deviseInfo.DeviceName = Android.OS.Build.Model;

                var displayMetrics = Application.Context.Resources.DisplayMetrics;
                _deviseInfo.WidthPixels = displayMetrics.WidthPixels.ToString();
                _deviseInfo.HeightPixels = displayMetrics.HeightPixels.ToString();
                // Converts pixels to density-independent units. For example, 1080 px at density
                // 2.625 gives 411.42856.
                _deviseInfo.ScreenWidth = (displayMetrics.WidthPixels / displayMetrics.Density).ToString(CultureInfo.InvariantCulture);
                _deviseInfo.ScreenHeight = (displayMetrics.HeightPixels / displayMetrics.Density).ToString(CultureInfo.InvariantCulture);
                _deviseInfo.Scale = displayMetrics.Density.ToString(CultureInfo.InvariantCulture);

                // Physical inches come from pixels divided by dots per inch. For example, 1080 px
                // at 420 xdpi gives about 2.571.
                var widthInches = displayMetrics.WidthPixels / displayMetrics.Xdpi;
                _deviseInfo.WidthInches = widthInches.ToString(CultureInfo.InvariantCulture);

                var heightInches = displayMetrics.HeightPixels / displayMetrics.Ydpi;
                _deviseInfo.HeightInches = heightInches.ToString(CultureInfo.InvariantCulture);

                // The diagonal follows Pythagoras: a 3 by 4 inch screen gives 5.
                _deviseInfo.DiagonalInches = System.Math.Sqrt(widthInches * widthInches + heightInches * heightInches).ToString(CultureInfo.InvariantCulture);
                _deviseInfo.XDpi = displayMetrics.Xdpi.ToString(CultureInfo.InvariantCulture);
                _deviseInfo.YDpi = displayMetrics.Ydpi.ToString(CultureInfo.InvariantCulture);
                // A square screen counts as Portrait.
                _deviseInfo.Orientation = heightInches >= widthInches ? "Portrait" : "Landscape";

                //Device Memory
                try
                {
                    var activityManager = Application.Context.GetSystemService(Context.ActivityService) as ActivityManager;
                    var memoryInfo = new ActivityManager.MemoryInfo();

                    // If the manager is null, memoryInfo keeps its defaults, so the strings read
                    // "0 Mb" rather than "null".
                    activityManager?.GetMemoryInfo(memoryInfo);
                    // Bytes become MiB by integer division. For example, 3221225472 bytes gives
                    // "3072 Mb".
                    _deviseInfo.TotalDeviceMemory = memoryInfo.TotalMem / 1024 / 1024 + " Mb";
                    _deviseInfo.FreeAppMemory = memoryInfo.AvailMem / 1024 / 1024 + " Mb";
                }
                catch (Exception e)
                {
                    // Exception here is Java.Lang.Exception through the using alias, so these
                    // catches handle exceptions thrown from Java calls.
                    _deviseInfo.TotalDeviceMemory = "null";
                    _deviseInfo.FreeAppMemory = "null";
                    Logger.LogError(e, GetType().Name);
                }

                try
                {
                    var telephonyManager = (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);
                    _deviseInfo.PhoneType = telephonyManager.PhoneType.ToString();
                    _deviseInfo.Operator = telephonyManager.NetworkOperatorName;
                }
                catch (Exception e)
                {
                    _deviseInfo.PhoneType = "null";
                    _deviseInfo.Operator = "null";
                    Logger.LogError(e, GetType().Name);
                }

                _deviseInfo.Browser = AppFenrolix.Browser;
                _deviseInfo.BrowserVersion = AppFenrolix.BrowserVersion;

                try
                {
                    // Java heap figures: TotalMemory is what the runtime has reserved now, and
                    // MaxMemory is the limit it may grow to.
                    Runtime runtime = Runtime.GetRuntime();
                    _deviseInfo.TotalAppMemory = runtime.TotalMemory() / 1024 / 1024 + " Mb";
                    _deviseInfo.MaxAppMemory = runtime.MaxMemory() / 1024 / 1024 + " Mb";
                }
                catch (Exception ex)
                {
                    _deviseInfo.TotalAppMemory = "null";
                    _deviseInfo.MaxAppMemory = "null";
                    Logger.LogError(ex, GetType().Name);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, GetType().Name);
            }
            // After an outer failure, this is the partly updated cache, or null if the first build
            // threw.
            return _deviseInfo;
        }

        public int GetConnectionLimit()
        {
            return ServicePointManager.DefaultConnectionLimit;
        }

        public void SetConnectionLimit(int connectionLimit)
        {
            // Changes the process-wide default in ServicePointManager, which applies to connection
            // points created after this.
            ServicePointManager.DefaultConnectionLimit = connectionLimit;
        }

        public void OpenBrowser(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            // Posted to the main thread. The intent starts only if the top activity is a
            // MainActivity when the post runs; otherwise it is dropped without notice.
            Application.SynchronizationContext.Post(_ =>
            {
                if (Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity is MainActivity activity)
                    activity.StartActivity(intent);
            }, null);
        }

        public bool IsInternetConnection()
        {
            // Reads the connectivity plugin rather than ConnectivityHelper.
            return CrossConnectivity.Current.IsConnected;
        }

        /// <summary>
        /// Get hardware information about CPU
        /// </summary>
        private static string CpuInfo()
        {
            var result = string.Empty;

            try
            {
                // Reads the whole file into one string. Tabs become spaces and each line ends with
                // "; ", so "processor\t: 0" becomes "processor : 0; ".
                using var reader = new Java.IO.BufferedReader(new Java.IO.FileReader("/proc/cpuinfo"));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    result += line.Replace('\t', ' ') + "; ";
                }
                return result;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "DeviceHelper");
            }
            // Reached only after a logged failure, and returns the text "null".
            return "null";
        }
    }
}

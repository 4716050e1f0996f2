/*
 * Answers platform questions from shared code. It returns fixed Android strings, picks phone or
 * tablet from a resource boolean, and reads version, build and label from the package manager. The
 * build type comes from a developer flag. Each package lookup catches Java exceptions, logs them
 * at debug level and returns the text "null".
 */
using Android.App;
using Android.Content.PM;
using Java.Lang;
using Fenrolix.Enums;
using Fenrolix.Extensions;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Exception = Java.Lang.Exception;
using String = Java.Lang.String;

namespace Fenrolix.Droid.Helpers
{
    public class AndroidPlatformDetails : IPlatformDetails
    {
        public Os Os => Os.Droid;

        public string QuasaVikOs()
        {
            return "android";
        }

        public string PlatformTypeForScript()
        {
            return "Android";
        }

        public string DeviceTypeForScript()
        {
            // Reads the isTablet boolean resource: true gives DeviceIdiom.Tablet and false gives
            // DeviceIdiom.Phone.
            return Application.Context.Resources.GetBoolean(Resource.Boolean.isTablet) ? DeviceIdiom.Tablet : DeviceIdiom.Phone;
        }

        public bool IsIPad()
        {
            return false;
        }

        public string AppVersion()
        {
            try
            {
                return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("Fenrolix", e.Message);
            }
            // On failure this returns the four-character string "null", not a null reference, so
            // callers always get text.
            return "null";
        }

        public string AppBuild()
        {
            try
            {
                // VersionCode is the integer build number, returned as its decimal text.
                var build = Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionCode;
                return build.ToString();
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("Fenrolix", e.Message);
            }
            return "null";
        }

        public string AppName()
        {
            try
            {
                return Application.Context.ApplicationInfo.LoadLabel(Application.Context.PackageManager);
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("Fenrolix", e.Message);
            }
            return "null";
        }

        public string BuildType()
        {
            // Follows IsProduction, which reads the developer options flag.
            return IsProduction() ? "Production" : "Debug";
        }

        public bool IsProduction()
        {
            return DeveloperOptions.PRODUCTION;
        }

        public bool DontUseClassJs()
        {
            // A version that does not parse gives false. For example "48" gives true, while "49"
            // and "abc" give false.
            if (!double.TryParse(AppFenrolix.BrowserVersionMajor, out var browserVersion))
                return false;
            if (browserVersion < 49)
                return true;
            return false;
        }

        public static bool IsBrokenSamsungDevice()
        {
            // True only for a Samsung device on API 21 or 22 (Lollipop or Lollipop MR1). The
            // manufacturer is compared without regard to case.
            return StringExtensions.EqualsCaseInsensitive(Android.OS.Build.Manufacturer, "samsung")
                        && Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop
                        && Android.OS.Build.VERSION.SdkInt <= Android.OS.BuildVersionCodes.LollipopMr1;
        }
    }
}

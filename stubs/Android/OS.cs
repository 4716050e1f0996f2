// Stand-in for Android.OS (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. Bundles, the build description, the uptime clock and AsyncTask, with only the members the app's
// code uses.
using System;
using Android.Runtime;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        public bool ContainsKey(string key) => false;
    }

    public sealed class PersistableBundle : Java.Lang.Object { }

    public interface IBinder : IJavaObject { }

    public static class Build
    {
        public static string Brand { get; internal set; }
        public static string Manufacturer { get; internal set; }
        public static string Model { get; internal set; }

        public static class VERSION
        {
            public static string Release { get; internal set; }
            public static string Sdk { get; internal set; }
            public static BuildVersionCodes SdkInt { get; internal set; }
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        N = 24,
        O = 26,
    }

    public static class SystemClock
    {
        public static long UptimeMillis() => 0;
    }

    /// <summary>Work run off the UI thread whose result is handed back on the UI thread.</summary>
    public abstract class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        protected abstract TResult RunInBackground(params TParams[] @params);
        protected virtual void OnPostExecute(TResult result) { }
    }
}

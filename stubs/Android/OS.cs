// Stand-in for Android.OS (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. Bundles, the build description, the uptime clock, the main looper's handler and AsyncTask, with only
// the members the app's code uses.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public bool ContainsKey(string key) => _values.ContainsKey(key);
        internal void Put(string key, object value) => _values[key] = value;
        internal object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;
        public override string ToString() => "Bundle[{" + string.Join(", ", _values.Select(v => v.Key + "=" + v.Value)) + "}]";
    }

    public sealed class PersistableBundle : Java.Lang.Object { }

    public interface IBinder : IJavaObject { }

    /// <summary>The device's description (settable by the host).</summary>
    public static class Build
    {
        public static string Brand { get; set; } = "google";
        public static string Manufacturer { get; set; } = "Google";
        public static string Model { get; set; } = "Pixel 6";

        public static class VERSION
        {
            /// <summary>The Android release of the API level (21 is 5.0, 33 is 13).</summary>
            public static string Release => Releases[Math.Clamp((int)SdkInt - 21, 0, Releases.Length - 1)];
            private static readonly string[] Releases = { "5.0", "5.1", "6.0", "7.0", "7.1", "8.0", "8.1", "9", "10", "11", "12", "12L", "13", "14", "15", "16" };
            public static string Sdk => ((int)SdkInt).ToString();
            public static BuildVersionCodes SdkInt { get; set; } = (BuildVersionCodes)33;
        }
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        N = 24,
        O = 26,
    }

    public static class SystemClock
    {
        public static long UptimeMillis() => Android.App.Device.Uptime;
    }

    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>Posts work to the UI thread's queue (the only looper), at once or after a delay on the uptime clock.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }
        public bool Post(Action action) { Android.App.Device.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Android.App.Device.PostDelayed(action, delayMillis); return true; }
        public void RemoveCallbacks(Action action) => Android.App.Device.RemoveCallbacks(action);
    }

    /// <summary>Work run off the UI thread whose result is handed back on the UI thread.</summary>
    public abstract class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        protected abstract TResult RunInBackground(params TParams[] @params);
        protected virtual void OnPostExecute(TResult result) { }
    }
}

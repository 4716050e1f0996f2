// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res (Mono.Android), part of the device
// stand-in (stubs/Android): no registry here serves Mono.Android. Contexts, intents, broadcast receivers, packages
// and resources, with only the members the app's code uses.
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string PrintService = "print";
        public const string TelephonyService = "phone";

        public PackageManager PackageManager { get; internal set; }
        public string PackageName { get; internal set; }
        public ApplicationInfo ApplicationInfo { get; internal set; }
        public Resources Resources { get; internal set; }
        public Resources.Theme Theme { get; internal set; }

        public Java.Lang.Object GetSystemService(string name) => null;
        public ComponentName StartService(Intent service) => null;
        public bool StopService(Intent name) => false;
        public void StartActivity(Intent intent) { }
        public void SendBroadcast(Intent intent) { }
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => null;
    }

    public class ContextWrapper : Context { }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionPickActivity = "android.intent.action.PICK_ACTIVITY";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent() { }
        public Intent(string action) { }
        public Intent(string action, Android.Net.Uri uri) { }
        public Intent(Context packageContext, Type type) { }

        public ComponentName Component { get; set; }
        public Android.OS.Bundle Extras { get; set; }

        public Intent SetAction(string action) => this;
        public Intent SetType(string type) => this;
        public Intent AddFlags(ActivityFlags flags) => this;
        public Intent PutExtra(string name, string value) => this;
        public Intent PutExtra(string name, int value) => this;
        public Intent PutExtra(string name, bool value) => this;
        public Intent PutExtra(string name, Intent value) => this;
        public string GetStringExtra(string name) => null;
        public int GetIntExtra(string name, int defaultValue) => defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => defaultValue;
        public ComponentName ResolveActivity(PackageManager pm) => null;
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        SingleTop = 0x20000000,
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public string FlattenToShortString() => null;
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>Declares a broadcast receiver in the manifest.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
    }

    /// <summary>Declares the intents a component answers in the manifest.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public class DialogClickEventArgs : EventArgs { }

    public enum TrimMemory
    {
        RunningModerate = 5,
        RunningLow = 10,
        RunningCritical = 15,
        UiHidden = 20,
        Background = 40,
        Moderate = 60,
        Complete = 80,
    }
}

namespace Android.Content.PM
{
    public abstract class PackageManager : Java.Lang.Object
    {
        public string GetInstallerPackageName(string packageName) => null;
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => null;

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException() { }
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public long FirstInstallTime { get; set; }
        public long LastUpdateTime { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string LoadLabel(PackageManager pm) => null;
    }

    [Flags]
    public enum PackageInfoFlags { }

    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum LaunchMode { SingleTop = 1 }

    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; internal set; }
        public float GetDimension(int id) => 0;
        public int GetDimensionPixelSize(int id) => 0;
        public bool GetBoolean(int id) => false;

        public sealed class Theme : Java.Lang.Object
        {
            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => null;
        }
    }

    public sealed class TypedArray : Java.Lang.Object
    {
        public int GetInteger(int index, int defValue) => defValue;
        public string GetString(int index) => null;
        public int GetResourceId(int index, int defValue) => defValue;
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; }
    }

    public enum Orientation { Portrait = 1, Landscape = 2 }
}

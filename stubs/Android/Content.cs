// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res (Mono.Android), part of the device
// stand-in (stubs/Android): no registry here serves Mono.Android. Contexts, intents, broadcast receivers, packages
// and resources, with only the members the app's code uses; resource values are read from the app's
// Resources/values folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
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

        private static readonly Dictionary<string, Java.Lang.Object> SystemServices = new Dictionary<string, Java.Lang.Object>();

        public Context ApplicationContext => Application.Context ?? this;
        public PackageManager PackageManager => PackageManager.Device;
        public string PackageName => Device.PackageName;
        public ApplicationInfo ApplicationInfo => ApplicationInfo.Device;
        public Resources Resources => Resources.Device;
        public Resources.Theme Theme { get; } = new Resources.Theme();

        public Java.Lang.Object GetSystemService(string name)
        {
            lock (SystemServices)
            {
                if (SystemServices.TryGetValue(name, out var service)) return service;
                service = name switch
                {
                    ActivityService => new ActivityManager(),
                    ConnectivityService => new Android.Net.ConnectivityManager(),
                    InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                    LocationService => new Android.Locations.LocationManager(),
                    NotificationService => new NotificationManager(),
                    PrintService => new Android.Print.PrintManager(),
                    TelephonyService => new Android.Telephony.TelephonyManager(),
                    _ => null,
                };
                if (service != null) SystemServices[name] = service;
                return service;
            }
        }

        public ComponentName StartService(Intent service) => Device.StartService(this, service);
        public bool StopService(Intent name) => Device.StopService(this, name);
        public void StartActivity(Intent intent) => Device.StartActivity(this, intent);
        public void SendBroadcast(Intent intent) => Device.SendBroadcast(intent);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);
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
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(Device.PackageName, type); }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public Android.OS.Bundle Extras { get; set; }
        /// <summary>The app's class the intent names, if any.</summary>
        internal System.Type ComponentType => Component?.Type;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, Intent value) => Put(name, value);
        public string GetStringExtra(string name) => Extras?.Get(name) as string;
        public int GetIntExtra(string name, int defaultValue) => Extras?.Get(name) is int value ? value : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras?.Get(name) is bool value ? value : defaultValue;

        /// <summary>The app's own component for the intent; none for intents that leave the app.</summary>
        public ComponentName ResolveActivity(PackageManager pm) => ComponentType != null ? Component : null;

        private Intent Put(string name, object value)
        {
            (Extras ??= new Android.OS.Bundle()).Put(name, value);
            return this;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Component != null) parts.Add("cmp=" + Component.FlattenToShortString());
            if (Extras != null) parts.Add("extras=" + Extras);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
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
        internal ComponentName(string package, Type type) { PackageName = package; Type = type; }
        internal ComponentName(string package, string className) { PackageName = package; _className = className; }

        private readonly string _className;
        public string PackageName { get; }
        internal Type Type { get; }
        public string ClassName => Type?.FullName ?? _className;

        public string FlattenToShortString() => PackageName + "/" + (ClassName.StartsWith(PackageName + ".") ? ClassName.Substring(PackageName.Length) : ClassName);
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

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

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
    /// <summary>The device's package manager: this app, the WebView package and the installer.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Device = new PackageManager();
        internal const string WebViewPackage = "com.google.android.webview";

        /// <summary>The package that installed the app; null when installed from outside a store (as here).</summary>
        public string GetInstallerPackageName(string packageName) => Android.App.Device.InstallerPackageName;

        /// <summary>
        /// Only the app and the WebView package are known, and the flags are ignored. Any other
        /// name throws NameNotFoundException, even for packages a real device would have installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName == Android.App.Device.PackageName) return Android.App.Device.AppPackage;
            if (packageName == WebViewPackage) return new PackageInfo { PackageName = packageName, VersionName = Android.App.Device.WebViewVersion };
            throw new NameNotFoundException(packageName);
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException() { }
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public long FirstInstallTime { get; set; }
        public long LastUpdateTime { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        internal static readonly ApplicationInfo Device = new ApplicationInfo();

        /// <summary>The application label of the manifest, with string references resolved.</summary>
        public string LoadLabel(PackageManager pm) => Android.App.Device.Manifest("label");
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
    /// <summary>The app's resources: values read from Resources/values (a portrait phone's configuration).</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Device = new Resources();
        private Dictionary<(string, string), string> _values;

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics
        {
            WidthPixels = Android.App.Device.ScreenWidth,
            HeightPixels = Android.App.Device.ScreenHeight,
            Density = Android.App.Device.Density,
            Xdpi = 160 * Android.App.Device.Density,
            Ydpi = 160 * Android.App.Device.Density,
        };

        public Configuration Configuration { get; } = new Configuration { Orientation = Orientation.Portrait };

        public float GetDimension(int id)
        {
            var text = Value("dimen", "dimension", id);
            var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var value = float.Parse(number, CultureInfo.InvariantCulture);
            var unit = text.Substring(number.Length);
            // Only px, dp, dip and sp are read, and sp is scaled by density alone, as with a font
            // scale of 1. Android also reads pt, in and mm and scales sp by the user's font size.
            // For example, 12sp at density 2 gives 24 here whatever the font setting is.
            return unit == "px" ? value : unit == "dp" || unit == "dip" || unit == "sp" ? value * DisplayMetrics.Density : throw new NotFoundException("Unknown dimension unit: " + text);
        }

        public int GetDimensionPixelSize(int id)
        {
            var value = GetDimension(id);
            // Adds 0.5 and truncates toward zero, so 2.3 gives 2, but -2.3 gives -1 and any value
            // between -0.5 and 0 gives 0. Android rounds negative values away from zero (-2.3
            // gives -2) and gives -1 for a small nonzero negative value.
            var size = (int)(value + 0.5f);
            return size == 0 && value > 0 ? 1 : size;
        }

        public bool GetBoolean(int id) => bool.Parse(Value("bool", "boolean", id));

        public int GetColor(int id)
        {
            var hex = Value("color", "color", id).TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            var argb = uint.Parse(hex, NumberStyles.HexNumber);
            return unchecked((int)(hex.Length == 6 ? 0xFF000000 | argb : argb));
        }

        public string GetString(int id) => Value("string", "string", id);

        /// <summary>A drawable resource (the app's drawables are placeholders; the drawable keeps its id).</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            var name = Android.App.Device.ResourceName("drawable", id) ?? Android.App.Device.ResourceName("mipmap", id);
            if (name == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return new ResourceDrawable(id, name);
        }

        /// <summary>A value by its XML type and name, following @type/name references; null if none.</summary>
        internal string Lookup(string type, string name)
        {
            if (_values == null)
            {
                var values = new Dictionary<(string, string), string>();
                // Only the unqualified values folder is read, so qualified folders such as
                // values-land or values-v21 never apply. Android picks values by the device's
                // configuration.
                var folder = Path.Combine(Android.App.Device.ResourcesDir, "values");
                if (Directory.Exists(folder))
                    foreach (var file in Directory.GetFiles(folder, "*.xml"))
                        foreach (var element in XDocument.Load(file).Root.Elements())
                        {
                            var kind = element.Name.LocalName == "item" ? (string)element.Attribute("type") : element.Name.LocalName;
                            var key = (string)element.Attribute("name");
                            if (kind != null && key != null) values[(kind, key)] = element.Value.Trim();
                        }
                _values = values;
            }
            var seen = 0;
            while (_values.TryGetValue((type, name), out var value))
            {
                if (!value.StartsWith("@") || ++seen > 10) return value;
                var reference = value.Substring(1).Split('/');
                type = reference[0];
                name = reference[1];
            }
            return null;
        }

        private string Value(string xmlType, string resourceType, int id)
        {
            var name = Android.App.Device.ResourceName(resourceType, id);
            var value = name == null ? null : Lookup(xmlType, name);
            return value ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x") + (name == null ? "" : " (" + xmlType + "/" + name + ")"));
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }

        private sealed class ResourceDrawable : Android.Graphics.Drawables.Drawable
        {
            public ResourceDrawable(int id, string name) { Id = id; Name = name; }
            public int Id { get; }
            public string Name { get; }
            public override string ToString() => "@drawable/" + Name;
        }

        public sealed class Theme : Java.Lang.Object
        {
            /// <summary>
            /// The default style attribute and default style resource are ignored, so attributes
            /// that a view's XML leaves out come back absent, rather than from the theme or default
            /// style as on Android.
            /// </summary>
            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
        }
    }

    /// <summary>The values a view's XML gives for a styleable's attributes.</summary>
    public sealed class TypedArray : Java.Lang.Object
    {
        private readonly string[] _values;

        internal TypedArray(Android.Util.IAttributeSet set, int[] attrs)
        {
            _values = (attrs ?? Array.Empty<int>()).Select(attr =>
            {
                var name = Android.App.Device.ResourceName("attr", attr);
                return name == null || set == null ? null : Android.App.Device.AttributeValue(set, name);
            }).ToArray();
        }

        public int GetInteger(int index, int defValue) => int.TryParse(Get(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defValue;
        public string GetString(int index) => Get(index);
        /// <summary>
        /// Does nothing, so recycling twice does not throw as it does on Android.
        /// </summary>
        public void Recycle() { }

        public int GetResourceId(int index, int defValue)
        {
            var value = Get(index);
            if (value == null || !value.StartsWith("@")) return defValue;
            var reference = value.Substring(1).Split('/');
            var id = Android.App.Device.ResourceId(reference[0], reference[1]);
            return id == 0 ? defValue : id;
        }

        private string Get(int index) => index >= 0 && index < _values.Length ? _values[index] : null;
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; }
    }

    public enum Orientation { Portrait = 1, Landscape = 2 }
}

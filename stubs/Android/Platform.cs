// Stand-in for the smaller platform namespaces of Mono.Android (Android.Net, Android.Locations, Android.Print,
// Android.Telephony, Android.Database, Android.Manifest), for the Android support libraries' app, content and
// AppCompat parts (Android.Support.V4.App, Android.Support.V4.Content, Android.Support.V7.App) and for Play
// Services Analytics (Android.Gms.Analytics), part of the device stand-in (stubs/Android): no registry here serves
// them. Only the types and members the app's code uses.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }

    /// <summary>The platform's own resources.</summary>
    public sealed class Resource
    {
        public sealed class Color
        {
            public const int Transparent = 0x0106000d;
        }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => null;
        public string Scheme { get; internal set; }
        public string Host { get; internal set; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get; internal set; }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
    }
}

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string PassiveProvider = "passive";
        public Location GetLastKnownLocation(string provider) => null;
    }

    public class Location : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}

namespace Android.Print
{
    public sealed class PrintManager : Java.Lang.Object
    {
        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes) => null;
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object { }

    public sealed class PrintAttributes : Java.Lang.Object { }

    public sealed class PrintJob : Java.Lang.Object { }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public PhoneType PhoneType { get; internal set; }
        public string NetworkOperatorName { get; internal set; }
        public string NetworkCountryIso { get; internal set; }
    }

    public enum PhoneType { None = 0 }
}

namespace Android.Database
{
    // Imported by the app; none of its types is used.
}

namespace Android.Support.V4.App
{
    /// <summary>The support-library fragment the app's screens (through MvxFragment) derive from.</summary>
    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }
        public string Tag { get; internal set; }
        public Android.Content.Res.Resources Resources { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
    }

    public class DialogFragment : Fragment { }

    public abstract class FragmentManager : Java.Lang.Object
    {
        public Fragment FindFragmentById(int id) => null;
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentManager SupportFragmentManager { get; internal set; }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => 0;
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => null;
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Denied;
    }
}

namespace Android.Support.V4.Widget
{
    // Imported by the app; none of its types is used.
}

namespace Android.Support.Design.Widget
{
    // Imported by the app; none of its types is used.
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
    }
}

namespace Android.Gms.Analytics
{
    /// <summary>Play Services' receiver of the install referrer broadcast.</summary>
    public class CampaignTrackingReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent) { }
    }
}

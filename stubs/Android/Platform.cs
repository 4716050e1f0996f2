// Stand-in for the smaller platform namespaces of Mono.Android (Android.Net, Android.Locations, Android.Print,
// Android.Telephony, Android.Database, Android.Manifest), for the Android support libraries' app, content and
// AppCompat parts (Android.Support.V4.App, Android.Support.V4.Content, Android.Support.V7.App) and for Play
// Services Analytics (Android.Gms.Analytics), part of the device stand-in (stubs/Android): no registry here serves
// them. Only the types and members the app's code uses.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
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
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _text;
        private Uri(string text) { _text = text; }

        public static Uri Parse(string uriString)
        {
            var uri = new Uri(uriString);
            // Unlike Android, where Uri.parse throws a NullPointerException on a null string, this
            // stub accepts null, and it fills Scheme and Host only when System.Uri reads the text
            // as an absolute URI, so both stay null otherwise.
            if (uriString != null && System.Uri.TryCreate(uriString, UriKind.Absolute, out var parsed))
            {
                uri.Scheme = parsed.Scheme;
                uri.Host = parsed.Host;
            }
            return uri;
        }

        public string Scheme { get; private set; }
        public string Host { get; private set; }
        public override string ToString() => _text;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>The network of the machine the device runs on.</summary>
        public NetworkInfo ActiveNetworkInfo => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? new NetworkInfo { IsConnected = true } : null;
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
        /// <summary>
        /// The provider argument is ignored and no permission is checked, unlike Android, which
        /// answers for the named provider and throws a SecurityException when the app lacks
        /// location permission.
        /// </summary>
        public Location GetLastKnownLocation(string provider) => Device.LastLocation;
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
        /// <summary>
        /// Only the job name is recorded; the adapter and attributes are ignored, so none of the
        /// adapter's layout or write callbacks ever run, unlike Android, which drives the adapter
        /// to produce the document.
        /// </summary>
        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            lock (Device.PrintJobs) Device.PrintJobs.Add(printJobName);
            return new PrintJob();
        }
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
        internal enum State { None, Created, Started, Resumed }
        internal State Now;
        internal int ContainerId;

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public string Tag { get; internal set; }
        public Android.Content.Res.Resources Resources => Activity?.Resources;
        public View View { get; internal set; }
        /// <summary>The id of the container view the fragment is shown in.</summary>
        public int Id => ContainerId;
        public FragmentManager FragmentManager { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        internal void PerformStart() { if (Now != State.Created) return; Now = State.Started; OnStart(); }
        internal void PerformResume() { if (Now != State.Started) return; Now = State.Resumed; OnResume(); }
        internal void PerformPause() { if (Now != State.Resumed) return; Now = State.Started; OnPause(); }
        internal void PerformStop() { if (Now != State.Started) return; Now = State.Created; OnStop(); }
    }

    public class DialogFragment : Fragment { }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Remove(Fragment fragment);
        public abstract FragmentTransaction AddToBackStack(string name);
        public abstract int Commit();
    }

    /// <summary>Places fragments into container views of its activity and keeps their back stack.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<Record> _backStack = new List<Record>();

        internal FragmentManager(FragmentActivity activity) { _activity = activity; }

        public int BackStackEntryCount => _backStack.Count;

        /// <summary>The fragment shown in that container (or with that id).</summary>
        public Fragment FindFragmentById(int id) => _added.LastOrDefault(f => f.ContainerId == id);
        public FragmentTransaction BeginTransaction() => new Record(this);

        public void PopBackStack() => Device.Post(() => PopBackStackImmediate());

        public bool PopBackStackImmediate()
        {
            if (_backStack.Count == 0) return false;
            var record = _backStack[_backStack.Count - 1];
            _backStack.RemoveAt(_backStack.Count - 1);
            for (var i = record.Done.Count - 1; i >= 0; i--)
            {
                var (added, fragment, containerId) = record.Done[i];
                if (added) Detach(fragment, false);
                else Attach(fragment, containerId, fragment.Tag);
            }
            return true;
        }

        internal void Dispatch(Action<Fragment> action)
        {
            foreach (var fragment in _added.ToList()) action(fragment);
        }

        internal void DestroyAll()
        {
            foreach (var fragment in _added.ToList()) Detach(fragment, false);
            foreach (var (_, fragment, _) in _backStack.SelectMany(r => r.Done).Where(d => !d.Added && d.Fragment.Now != Fragment.State.None))
            {
                fragment.Now = Fragment.State.None;
                fragment.OnDestroy();
            }
            _backStack.Clear();
        }

        private void Attach(Fragment fragment, int containerId, string tag)
        {
            fragment.Activity = _activity;
            fragment.FragmentManager = this;
            fragment.ContainerId = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            ViewGroup container = null;
            if (containerId != 0)
            {
                container = _activity.FindViewById(containerId) as ViewGroup;
                if (container == null)
                    throw new Java.Lang.IllegalArgumentException("No view found for id " + (Device.ResourceName(containerId) ?? containerId.ToString()) + " for fragment " + fragment.GetType().Name);
            }
            _added.Add(fragment);
            if (fragment.Now == Fragment.State.None)
            {
                fragment.Now = Fragment.State.Created;
                // The saved state passed here and to OnCreateView below is always null in this
                // stub, unlike Android, which hands a recreated fragment its saved Bundle.
                fragment.OnCreate(null);
            }
            var view = fragment.OnCreateView(_activity.LayoutInflater, container, null);
            fragment.View = view;
            if (view != null) container?.AddView(view);
            if (_activity.IsStarted) fragment.PerformStart();
            if (_activity.IsResumed) fragment.PerformResume();
        }

        private void Detach(Fragment fragment, bool keep)
        {
            _added.Remove(fragment);
            fragment.PerformPause();
            fragment.PerformStop();
            if (fragment.View?.Parent is ViewGroup parent) parent.RemoveView(fragment.View);
            if (fragment.Now == Fragment.State.None) return;
            fragment.OnDestroyView();
            fragment.View = null;
            if (keep) return;
            fragment.Now = Fragment.State.None;
            fragment.OnDestroy();
            // Detached: as on Android, the fragment no longer has an activity.
            fragment.Activity = null;
        }

        private sealed class Record : FragmentTransaction
        {
            private readonly FragmentManager _manager;
            private readonly List<(int Kind, int ContainerId, Fragment Fragment, string Tag)> _ops = new List<(int, int, Fragment, string)>();
            private bool _backStack;
            internal readonly List<(bool Added, Fragment Fragment, int ContainerId)> Done = new List<(bool, Fragment, int)>();

            public Record(FragmentManager manager) { _manager = manager; }

            public override FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { _ops.Add((0, containerViewId, fragment, tag)); return this; }
            public override FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { _ops.Add((1, containerViewId, fragment, tag)); return this; }
            public override FragmentTransaction Remove(Fragment fragment) { _ops.Add((2, fragment.ContainerId, fragment, null)); return this; }
            public override FragmentTransaction AddToBackStack(string name) { _backStack = true; return this; }
            /// <summary>
            /// Always returns 0, unlike Android, which returns the back stack entry's identifier
            /// after AddToBackStack and a negative number otherwise.
            /// </summary>
            public override int Commit() { Device.Post(Execute); return 0; }

            private void Execute()
            {
                if (_manager._activity.IsDestroyed) return;
                foreach (var (kind, containerId, fragment, tag) in _ops)
                {
                    if (kind != 0)
                        foreach (var old in _manager._added.Where(f => kind == 1 ? f.ContainerId == containerId && containerId != 0 : f == fragment).ToList())
                        {
                            _manager.Detach(old, _backStack);
                            Done.Add((false, old, old.ContainerId));
                        }
                    if (kind != 2)
                    {
                        _manager.Attach(fragment, containerId, tag);
                        Done.Add((true, fragment, containerId));
                    }
                }
                if (_backStack) _manager._backStack.Add(this);
            }
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _fragments;

        public FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this);

        /// <summary>Back pops the fragment back stack first, then finishes.</summary>
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate()) base.OnBackPressed();
        }

        internal override void DispatchFragments(Action<Fragment> action) => SupportFragmentManager.Dispatch(action);
        internal override void DestroyFragments() => SupportFragmentManager.DestroyAll();
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Device.Permissions.Contains(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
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
        /// <summary>
        /// Empty body: unlike the Play Services receiver, which records the install referrer for
        /// campaign tracking, this stub does nothing with the broadcast.
        /// </summary>
        public override void OnReceive(Context context, Intent intent) { }
    }
}

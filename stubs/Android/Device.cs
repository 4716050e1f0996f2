// The device of the device stand-in (stubs/Android): in place of the Android OS that hosts the app (the UI thread
// and its message queue, the activity manager with its back stack, services, broadcasts, the notification shade,
// the window manager's dialog and toast lists, the resource table). The host (stubs/Device) boots it and drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public static class Device
    {
        private static readonly object Gate = new object();
        private static readonly List<(long Due, Action Work)> Queue = new List<(long, Action)>();
        private static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
        private static Thread _ui;
        private static long _lastPost;
        private static bool _busy;
        private static long _advanced;

        /// <summary>The app's assembly (the stand-in is compiled into it).</summary>
        public static Assembly App => typeof(Device).Assembly;
        public static string ResourcesDir => Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string AssetsDir => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string PackageName { get; set; } = "com.fenrolix.app";

        /// <summary>The running application object.</summary>
        public static Application Application { get; private set; }
        /// <summary>The back stack, bottom first.</summary>
        public static List<Activity> Activities { get; } = new List<Activity>();
        public static Activity Top { get { lock (Activities) return Activities.Count == 0 ? null : Activities[Activities.Count - 1]; } }
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();
        public static List<string> Toasts { get; } = new List<string>();
        public static List<Notification> Notifications { get; } = new List<Notification>();
        /// <summary>Intents that leave the app (market, share, browser, dial).</summary>
        public static List<Intent> Outside { get; } = new List<Intent>();
        /// <summary>The names of the print jobs the app sent to the print service.</summary>
        public static List<string> PrintJobs { get; } = new List<string>();
        /// <summary>Exceptions thrown by work on the UI thread: recorded, not fatal.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static bool IsUiThread => Thread.CurrentThread == _ui;

        /// <summary>False while the top activity's window is flagged not touchable (touches do not reach it).</summary>
        public static bool Touchable => Top != null && (Top.Window.Attributes.Flags & Android.Views.WindowManagerFlags.NotTouchable) == 0;

        /// <summary>Starts the app's process and its launcher activity.</summary>
        public static void Boot()
        {
            StartProcess();
            Run(() =>
            {
                var launcher = App.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (launcher != null) StartActivity(Application, new Intent(Application, launcher));
            });
            WaitIdle();
        }

        /// <summary>Starts the UI thread and, unless it runs, the app's process: creates the application.</summary>
        private static void StartProcess()
        {
            // The app's files folder (Personal) exists on a device from install on.
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            if (_ui == null)
            {
                var ready = new ManualResetEventSlim();
                _ui = new Thread(() =>
                {
                    var context = new UiSynchronizationContext();
                    SynchronizationContext.SetSynchronizationContext(context);
                    Application.SynchronizationContext = context;
                    ready.Set();
                    Loop();
                }) { IsBackground = true, Name = "main" };
                _ui.Start();
                ready.Wait();
            }
            Run(() =>
            {
                if (Application != null) return;
                var type = App.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(ApplicationAttribute), false).Length > 0);
                var app = type == null ? new Application() : (Application)Activator.CreateInstance(type, true);
                Application = app;
                Application.Context = app;
                app.OnCreate();
            });
        }

        /// <summary>The app's process dies: its activities, dialogs, services and MvvmCross setup are gone and
        /// what the screen showed is cleared; the next Boot starts it anew.</summary>
        public static void Kill()
        {
            if (Application == null) return;
            Run(() =>
            {
                lock (Activities) Activities.Clear();
                lock (Dialogs) Dialogs.Clear();
                Chooser = null;
                lock (Gate) Queue.Clear();
                Services.Clear();
                foreach (var list in new System.Collections.IList[] { Toasts, Notifications, Outside, PrintJobs, Errors })
                    lock (list) list.Clear();
                Application = null;
                MvvmCross.Core.MvxSetup.Reset();
            });
        }

        public static void Post(Action action) => PostDelayed(action, 0);

        public static void PostDelayed(Action action, long delayMillis)
        {
            lock (Gate)
            {
                Queue.Add((Uptime + Math.Max(0, delayMillis), action));
                _lastPost = Environment.TickCount64;
                Monitor.PulseAll(Gate);
            }
        }

        /// <summary>Takes the work not yet run off the UI thread's queue.</summary>
        public static void RemoveCallbacks(Action action)
        {
            lock (Gate) Queue.RemoveAll(q => q.Work == action);
        }

        /// <summary>The device's clocks: the machine's, moved on by the time the user waited (Wait).</summary>
        public static long Uptime => Environment.TickCount64 + Interlocked.Read(ref _advanced);
        public static long CurrentTimeMillis => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + Interlocked.Read(ref _advanced);

        /// <summary>The user leaves the device for a while: its clocks move on, and what is posted to run by then
        /// runs in its turn.</summary>
        public static void Wait(long millis)
        {
            var end = Uptime + millis;
            while (true)
            {
                lock (Gate)
                {
                    var next = Queue.Count == 0 ? end : Math.Min(end, Queue.Min(q => q.Due));
                    if (next > Uptime) Interlocked.Add(ref _advanced, next - Uptime);
                    Monitor.PulseAll(Gate);
                    if (next >= end) return;
                }
                if (!WaitIdle()) return;
            }
        }

        /// <summary>Runs on the UI thread and waits; rethrows what the work throws.</summary>
        public static void Run(Action action)
        {
            if (_ui == null || IsUiThread) { action(); return; }
            Exception error = null;
            var done = new ManualResetEventSlim();
            Post(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            // As Android's "Application Not Responding": the UI thread is blocked (the work stays queued).
            if (!done.Wait(10000)) throw new TimeoutException("Application not responding: the UI thread has been busy for 10 s");
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Waits until nothing due is queued and nothing was posted for ~300 ms.</summary>
        public static bool WaitIdle(int timeoutMs = 10000)
        {
            var end = Environment.TickCount64 + timeoutMs;
            while (Environment.TickCount64 < end)
            {
                lock (Gate)
                {
                    var now = Environment.TickCount64;
                    var due = Queue.Any(q => q.Due <= Uptime + 300);
                    if (!due && !_busy && now - _lastPost >= 300) return true;
                }
                Thread.Sleep(20);
            }
            return false;
        }

        private static void Loop()
        {
            while (true)
            {
                Action work = null;
                lock (Gate)
                {
                    while (work == null)
                    {
                        var now = Uptime;
                        var index = Queue.FindIndex(q => q.Due <= now);
                        if (index >= 0) { work = Queue[index].Work; Queue.RemoveAt(index); _busy = true; break; }
                        var next = Queue.Count == 0 ? -1 : (int)Math.Max(1, Queue.Min(q => q.Due) - now);
                        Monitor.Wait(Gate, next);
                    }
                }
                try { work(); }
                catch (Exception e) { lock (Errors) Errors.Add(e); }
                finally { lock (Gate) { _busy = false; _lastPost = Environment.TickCount64; } }
            }
        }

        private sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Device.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        // Activities

        /// <summary>Starts an activity of the app at once (on the UI thread), or records an intent that leaves the app.</summary>
        public static void StartActivity(Context from, Intent intent, int requestCode = -1)
        {
            var type = intent?.ComponentType;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                lock (Outside) Outside.Add(intent);
                if (intent?.Action == Intent.ActionPickActivity && from is Activity asking && requestCode >= 0)
                    Chooser = (asking, requestCode, intent.Extras?.Get(Intent.ExtraIntent) as Intent);
                return;
            }
            Run(() =>
            {
                var flags = intent.Flags;
                if ((flags & ActivityFlags.ClearTask) != 0)
                    foreach (var a in Enumerable.Reverse(Activities.ToList())) Destroy(a);
                var attribute = type.GetCustomAttribute<ActivityAttribute>();
                var existing = Top;
                if (existing != null && existing.GetType() == type && (attribute?.LaunchMode == Android.Content.PM.LaunchMode.SingleTop || (flags & ActivityFlags.SingleTop) != 0))
                {
                    existing.Intent = intent;
                    existing.PerformNewIntent(intent);
                    return;
                }
                if ((flags & ActivityFlags.ClearTop) != 0)
                {
                    var found = Activities.FindLastIndex(a => a.GetType() == type);
                    if (found >= 0)
                    {
                        foreach (var a in Activities.Skip(found + 1).ToList()) Destroy(a);
                        Activities[found].Intent = intent;
                        Activities[found].PerformNewIntent(intent);
                        Activities[found].PerformResume();
                        return;
                    }
                }
                var below = Top;
                // An activity that starts another from its own OnCreate is settled when its OnCreate returns.
                if (below != null && Creating.Contains(below)) below = null;
                below?.PerformPause();
                var activity = (Activity)Activator.CreateInstance(type, true);
                activity.Attach(intent, attribute?.NoHistory == true);
                lock (Activities) Activities.Add(activity);
                Creating.Add(activity);
                try { activity.PerformCreate(null); }
                finally { Creating.Remove(activity); }
                if (activity.IsFinishing || !Activities.Contains(activity)) return;
                if (Top != activity)
                {
                    if (activity.NoHistory) Destroy(activity);
                    return;
                }
                activity.PerformStart();
                activity.PerformResume();
                if (below != null && Activities.Contains(below))
                {
                    below.PerformStop();
                    if (below.NoHistory) Destroy(below);
                }
            });
        }

        private static readonly HashSet<Activity> Creating = new HashSet<Activity>();

        /// <summary>Finishes an activity: it leaves the back stack and the one below comes back.</summary>
        public static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() =>
            {
                if (!Activities.Contains(activity)) return;
                var wasTop = Top == activity;
                Destroy(activity);
                if (wasTop && Top != null) { Top.PerformStart(); Top.PerformResume(); }
            });
        }

        private static void Destroy(Activity activity)
        {
            activity.IsFinishing = true;
            lock (Activities) Activities.Remove(activity);
            lock (Dialogs) Dialogs.RemoveAll(d => d.Owner == activity);
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
        }

        /// <summary>Finishes the activity and every one below it.</summary>
        public static void FinishAffinity(Activity activity)
        {
            foreach (var a in Activities.ToList()) a.IsFinishing = true;
            Post(() => { foreach (var a in Enumerable.Reverse(Activities.ToList())) Destroy(a); });
        }

        /// <summary>The apps on the device that take a share, as package/activity.</summary>
        public static List<string> ShareTargets { get; } = new List<string> { "com.android.messaging/.ShareActivity", "com.android.email/.ComposeActivity" };

        /// <summary>The activity picker showing over the app: who asked, its request code, the intent to hand on.</summary>
        public static (Activity From, int RequestCode, Intent Target)? Chooser { get; private set; }

        /// <summary>Picks share target n in the activity picker, or backs out of it (n &lt; 0); the asking activity gets the result.</summary>
        public static void Choose(int n)
        {
            Run(() =>
            {
                if (Chooser is not { } chooser) return;
                Chooser = null;
                Intent data = null;
                if (n >= 0)
                {
                    var target = ShareTargets[n].Split('/');
                    data = new Intent { Action = chooser.Target?.Action, Extras = chooser.Target?.Extras, Component = new ComponentName(target[0], target[0] + target[1]) };
                    data.SetType(chooser.Target?.Type);
                }
                chooser.From.PerformActivityResult(chooser.RequestCode, n >= 0 ? Result.Ok : Result.Canceled, data);
            });
        }

        /// <summary>The Back key: the activity picker, the top dialog if cancelable, else the top activity's OnBackPressed.</summary>
        public static void Back()
        {
            if (Chooser != null) { Choose(-1); return; }
            Run(() =>
            {
                Dialog dialog;
                lock (Dialogs) dialog = Dialogs.LastOrDefault();
                if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
                Top?.OnBackPressed();
            });
        }

        // Services and broadcasts

        public static ComponentName StartService(Context from, Intent intent)
        {
            var type = intent?.ComponentType;
            if (type == null || !typeof(Service).IsAssignableFrom(type)) return null;
            Run(() =>
            {
                if (!Services.TryGetValue(type, out var service))
                {
                    service = (Service)Activator.CreateInstance(type, true);
                    Services[type] = service;
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, ++service.StartId);
            });
            return intent.Component;
        }

        /// <summary>Whether a service of the app of that type is running (as the phone's running-services list shows).</summary>
        public static bool ServiceRunning(Type type)
        {
            var running = false;
            Run(() => running = Services.ContainsKey(type));
            return running;
        }

        /// <summary>The names of the app's running services (read on the UI thread).</summary>
        public static List<string> RunningServices => Services.Keys.Select(t => t.Name).ToList();

        public static bool StopService(Context from, Intent intent)
        {
            var type = intent?.ComponentType;
            var stopped = false;
            Run(() =>
            {
                if (type == null || !Services.TryGetValue(type, out var service)) return;
                Services.Remove(type);
                stopped = true;
                service.OnDestroy();
            });
            return stopped;
        }

        /// <summary>Delivers a broadcast to the app's receivers whose intent filter names its action, starting
        /// the app's process if it is not running.</summary>
        public static void SendBroadcast(Intent intent)
        {
            StartProcess();
            var receivers = App.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions?.Contains(intent.Action) == true)).ToList();
            foreach (var type in receivers)
                Post(() => ((BroadcastReceiver)Activator.CreateInstance(type, true)).OnReceive(Application, intent));
        }

        // Notifications

        /// <summary>Opens the i-th notification: sends its content intent.</summary>
        public static void OpenNotification(int index)
        {
            Notification notification;
            lock (Notifications) notification = Notifications[index];
            if (notification.AutoCancel) lock (Notifications) Notifications.Remove(notification);
            notification.ContentIntent?.Send();
        }

        // Resources

        private static Dictionary<int, string> _names;
        private static Dictionary<(string, int), string> _typedNames;
        private static Dictionary<(string, string), int> _ids;
        private static readonly Dictionary<string, string> Aliases = new Dictionary<string, string> { ["dimen"] = "dimension", ["bool"] = "boolean", ["attr"] = "attribute" };

        private static void LoadResources()
        {
            if (_names != null) return;
            var names = new Dictionary<int, string>();
            var typed = new Dictionary<(string, int), string>();
            var ids = new Dictionary<(string, string), int>();
            var resource = App.GetType("Fenrolix.Droid.Resource");
            foreach (var nested in resource?.GetNestedTypes() ?? Array.Empty<Type>())
            {
                if (nested.Name == "Styleable") continue;
                var type = nested.Name.ToLowerInvariant();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var value = (int)field.GetValue(null);
                    ids[(type, field.Name)] = value;
                    typed.TryAdd((type, value), field.Name);
                    names.TryAdd(value, field.Name);
                }
            }
            _ids = ids;
            _typedNames = typed;
            _names = names;
        }

        private static string TypeName(string type)
        {
            type = type.ToLowerInvariant();
            return Aliases.TryGetValue(type, out var alias) ? alias : type;
        }

        /// <summary>The name of a resource id of the app (e.g. "btn_go"), or null.</summary>
        public static string ResourceName(int id)
        {
            LoadResources();
            return _typedNames.TryGetValue(("id", id), out var name) || _names.TryGetValue(id, out name) ? name : null;
        }

        /// <summary>The name of a resource of the given type ("layout", "dimen", ...), or null.</summary>
        public static string ResourceName(string type, int id)
        {
            LoadResources();
            return _typedNames.TryGetValue((TypeName(type), id), out var name) ? name : null;
        }

        /// <summary>The id of a resource of the app by type ("id", "layout", "dimen", "color", ...) and name; 0 if none.</summary>
        public static int ResourceId(string type, string name)
        {
            LoadResources();
            if (_ids.TryGetValue((TypeName(type), name), out var id)) return id;
            // Styles are named with dots in XML and underscores in code.
            return _ids.TryGetValue((TypeName(type), name.Replace('.', '_')), out id) ? id : 0;
        }

        /// <summary>An attribute of the application element of the manifest, string references resolved.</summary>
        public static string Manifest(string attribute)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (!File.Exists(path)) path = Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
            if (!File.Exists(path)) return null;
            var android = System.Xml.Linq.XNamespace.Get("http://schemas.android.com/apk/res/android");
            var value = (string)System.Xml.Linq.XDocument.Load(path).Root.Element("application")?.Attribute(android + attribute);
            if (value != null && value.StartsWith("@string/")) value = Android.Content.Res.Resources.Device.Lookup("string", value.Substring(8)) ?? value;
            return value;
        }

        /// <summary>The value an inflated view's XML gives for an attribute (any namespace), or null.</summary>
        internal static string AttributeValue(Android.Util.IAttributeSet set, string name)
        {
            if (!(set is Android.Views.XmlAttributes xml)) return null;
            return xml.GetAttributeValue("http://schemas.android.com/apk/res-auto", name) ?? xml.GetAttributeValue(null, name);
        }

        // The device's own properties

        /// <summary>The installed WebView package's version.</summary>
        public static string WebViewVersion { get; set; } = "120.0.6099.230";
        public static string UserAgent => $"Mozilla/5.0 (Linux; Android {Build.VERSION.Release}; {Build.Model}) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/{WebViewVersion} Mobile Safari/537.36";
        public static int ScreenWidth { get; set; } = 1080;
        public static int ScreenHeight { get; set; } = 1920;
        public static float Density { get; set; } = 3f;
        /// <summary>The app's package as installed on the device: version and install times.</summary>
        public static Android.Content.PM.PackageInfo AppPackage { get; set; } = new Android.Content.PM.PackageInfo
        {
            PackageName = "com.fenrolix.app",
            VersionName = App.GetName().Version?.ToString(3) ?? "1.0.0",
            VersionCode = App.GetName().Version?.Major ?? 1,
            FirstInstallTime = new DateTimeOffset(File.GetCreationTimeUtc(App.Location)).ToUnixTimeMilliseconds(),
            LastUpdateTime = new DateTimeOffset(File.GetLastWriteTimeUtc(App.Location)).ToUnixTimeMilliseconds(),
        };
        /// <summary>The store that installed the app; null when side-loaded.</summary>
        public static string InstallerPackageName { get; set; }
        /// <summary>Runtime permissions the user has granted.</summary>
        public static HashSet<string> Permissions { get; } = new HashSet<string>();
        /// <summary>The last location fix the device has (null: none yet).</summary>
        public static Android.Locations.Location LastLocation { get; set; }
    }
}

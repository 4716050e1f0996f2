// Stand-in for Android.App (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. Activities, the application, services, notifications, dialogs, framework fragments, the manifest
// attributes and the activity manager, with only the members the app's code uses; lifecycles are driven by the
// device (Device.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        private Android.Widget.FrameLayout _content;
        private LayoutInflater _inflater;
        private FragmentManager _fragmentManager;

        public Intent Intent { get; set; }
        public Window Window { get; internal set; } = new Window();
        public View CurrentFocus { get; internal set; }
        public LayoutInflater LayoutInflater => _inflater ??= LayoutInflater.From(this);
        public FragmentManager FragmentManager => _fragmentManager ??= new FragmentManager(this);
        /// <summary>The root the content view is placed in (android.R.id.content).</summary>
        public ViewGroup ContentView => _content ??= new Android.Widget.FrameLayout(this);
        public bool IsFinishing { get; internal set; }
        internal bool IsDestroyed { get; private set; }
        internal bool IsStarted { get; private set; }
        internal bool IsResumed { get; private set; }
        internal int ThemeResId { get; private set; }
        internal bool NoHistory { get; private set; }

        internal void Attach(Intent intent, bool noHistory) { Intent = intent; NoHistory = noHistory; }

        public View FindViewById(int id) => ContentView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public void SetContentView(int layoutResID)
        {
            ContentView.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, ContentView, true);
        }

        public void SetContentView(View view)
        {
            ContentView.RemoveAllViews();
            ContentView.AddView(view);
        }

        public void SetTheme(int resid) => ThemeResId = resid;
        /// <summary>
        /// Always returns true and never throws, whereas Android's returns whether the feature is
        /// supported and throws once content has been added.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void RunOnUiThread(Action action)
        {
            if (Device.IsUiThread) action();
            else Device.Post(action);
        }

        public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(this, intent, requestCode);
        public virtual void Finish() => Device.Finish(this);
        public void FinishAffinity() => Device.FinishAffinity(this);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        public virtual void OnRestoreInstanceState(Bundle savedInstanceState, PersistableBundle persistentState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnTrimMemory(TrimMemory level) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool DispatchTouchEvent(MotionEvent ev) => ContentView.DispatchTouchEvent(ev);

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
        internal void PerformStart() { IsStarted = true; OnStart(); DispatchFragments(f => f.PerformStart()); }
        internal void PerformResume() { if (IsResumed) return; IsResumed = true; OnResume(); DispatchFragments(f => f.PerformResume()); }
        internal void PerformPause() { if (!IsResumed) return; IsResumed = false; DispatchFragments(f => f.PerformPause()); OnPause(); }
        internal void PerformStop() { if (!IsStarted) return; IsStarted = false; DispatchFragments(f => f.PerformStop()); OnStop(); }
        internal void PerformDestroy() { if (IsDestroyed) return; IsDestroyed = true; DestroyFragments(); OnDestroy(); }
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        internal virtual void DispatchFragments(Action<Android.Support.V4.App.Fragment> action) { }
        internal virtual void DestroyFragments() { }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    /// <summary>Names the application class in the manifest.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    public class Application : ContextWrapper
    {
        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) { }

        /// <summary>The application's context, reachable from anywhere.</summary>
        public static Context Context { get; internal set; }
        /// <summary>Posts to the UI thread.</summary>
        public static SynchronizationContext SynchronizationContext { get; internal set; }

        public virtual void OnCreate() { }
    }

    public abstract class Service : ContextWrapper
    {
        internal int StartId { get; set; }

        public abstract IBinder OnBind(Intent intent);
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
        public void StopSelf() => Device.StopService(this, new Intent(this, GetType()));
    }

    public enum StartCommandResult { Sticky = 1, NotSticky = 2 }

    [Flags]
    public enum StartCommandFlags { }

    /// <summary>Declares a service in the manifest.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Label { get; set; }
    }

    public sealed class Notification : Java.Lang.Object
    {
        public int Id { get; internal set; }
        public int SmallIcon { get; private set; }
        public string Title { get; private set; }
        public string Text { get; private set; }
        public string ChannelId { get; private set; }
        public PendingIntent ContentIntent { get; private set; }
        public bool AutoCancel { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context) { }
            public Builder(Context context, string channelId) { _notification.ChannelId = channelId; }

            public Builder SetSmallIcon(int icon) { _notification.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }
            /// <summary>
            /// Returns the same Notification on every call, so setter calls after Build change a
            /// notification that was already built; Android's Build gives a new object each time.
            /// </summary>
            public Notification Build() => _notification;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing, and Notify ignores the channel id, whereas on Android 8 and later a
        /// notification whose channel was never created is not shown.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { }

        /// <summary>Shows the notification in the shade, replacing the one with the same id.</summary>
        public void Notify(int id, Notification notification)
        {
            notification.Id = id;
            lock (Device.Notifications)
            {
                var index = Device.Notifications.FindIndex(n => n.Id == id);
                if (index >= 0) Device.Notifications[index] = notification;
                else Device.Notifications.Add(notification);
            }
        }
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }
    }

    public enum NotificationImportance { Default = 3 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Context context, Intent intent) { Context = context; Intent = intent; }

        internal Context Context { get; }
        public Intent Intent { get; }

        /// <summary>
        /// Ignores the request code and flags and makes a new object on each call; Android matches
        /// an existing pending intent by request code and intent, and UpdateCurrent replaces its
        /// extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);

        /// <summary>Starts the activity the intent names, as from outside the app.</summary>
        public void Send() => Device.StartActivity(Context, Intent);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Context = context; }

        public Context Context { get; }
        /// <summary>The activity the dialog is shown over; its dialogs go when it is destroyed.</summary>
        internal Activity Owner => Context as Activity;
        public Window Window { get; internal set; } = new Window();
        public string Title { get; private set; }
        /// <summary>The dialog's own view (set by the builder or the dialog fragment).</summary>
        public View ContentView { get; internal set; }
        public bool Cancelable { get; internal set; } = true;
        public bool CanceledOnTouchOutside { get; private set; } = true;

        public event EventHandler DismissEvent;

        public void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        public void Show()
        {
            _shown = true;
            lock (Device.Dialogs) if (!Device.Dialogs.Contains(this)) Device.Dialogs.Add(this);
        }

        public void Hide()
        {
            lock (Device.Dialogs) Device.Dialogs.Remove(this);
        }

        public void Cancel() => Dismiss();

        public void Dismiss()
        {
            Hide();
            if (!_shown) return;
            _shown = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        private bool _shown;

        /// <summary>The texts of the dialog's buttons, in order (none for a dialog with only its own view).</summary>
        public virtual IReadOnlyList<string> ButtonTexts => Array.Empty<string>();

        /// <summary>Presses the button with that text; false if there is none.</summary>
        public virtual bool PerformButton(string text) => false;
    }

    public class AlertDialog : Dialog
    {
        private readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler, int Which)> _buttons = new List<(string, EventHandler<DialogClickEventArgs>, int)>();

        protected AlertDialog(Context context) : base(context) { }

        public string Message { get; private set; }

        public void SetMessage(string message) => Message = message;
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, handler, -1);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, handler, -2);

        private void SetButton(string text, EventHandler<DialogClickEventArgs> handler, int which)
        {
            _buttons.RemoveAll(b => b.Which == which);
            _buttons.Add((text, handler, which));
            _buttons.Sort((a, b) => b.Which.CompareTo(a.Which));
        }

        public override IReadOnlyList<string> ButtonTexts => _buttons.Select(b => b.Text).ToList();

        public override bool PerformButton(string text)
        {
            var index = _buttons.FindIndex(b => string.Equals(b.Text, text, StringComparison.OrdinalIgnoreCase));
            if (index < 0) return false;
            var button = _buttons[index];
            button.Handler?.Invoke(this, new DialogClickEventArgs(button.Which));
            Dismiss();
            return true;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog;

            public Builder(Context context) { _dialog = new AlertDialog(context); }
            /// <summary>
            /// The theme id is ignored, unlike Android, which styles the dialog with it.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context) { }

            public Builder SetTitle(string title) { _dialog.SetTitle(title); return this; }
            public Builder SetMessage(string message) { _dialog.SetMessage(message); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.SetButton(text, handler); return this; }
            public Builder SetCancelable(bool cancelable) { _dialog.SetCancelable(cancelable); return this; }
            public Builder SetView(View view) { _dialog.ContentView = view; return this; }
            public AlertDialog Create() => _dialog;
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            DatePicker = new Android.Widget.DatePicker(context);
            DatePicker.Init(year, monthOfYear, dayOfMonth, null);
            ContentView = DatePicker;
            // The OK and Cancel texts are fixed English strings here, whereas Android takes the
            // button texts from its localized resources.
            SetButton("OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)));
            SetButton2("Cancel", null);
        }

        public Android.Widget.DatePicker DatePicker { get; internal set; }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
            public int Year { get; }
            public int Month { get; }
            public int DayOfMonth { get; }
        }
    }

    /// <summary>The framework (not support library) fragment; the app's dialogs derive from it.</summary>
    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public Android.Content.Res.Resources Resources => Activity?.Resources;
        public string Tag { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnDestroy() { }
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>Creates the dialog (OnCreateDialog, and OnCreateView for its view) and shows it.</summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            FragmentManager = manager;
            Tag = tag;
            Device.Run(() =>
            {
                var dialog = OnCreateDialog(null);
                var view = OnCreateView(Activity.LayoutInflater, null, null);
                if (view != null) dialog.ContentView = view;
                Dialog = dialog;
                manager.Added.Add(this);
                dialog.DismissEvent += (s, e) => { if (manager.Added.Remove(this)) OnDestroy(); };
                dialog.Show();
            });
        }

        public void Dismiss() => Dialog?.Dismiss();
    }

    /// <summary>The framework fragment manager: it only hosts the app's dialog fragments.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity) { Activity = activity; }
        internal Activity Activity { get; }
        internal List<Fragment> Added { get; } = new List<Fragment>();
    }

    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>Fills in the memory of this machine's process as the device's.</summary>
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            // Reads the .NET garbage collector's view of this process rather than the device's
            // RAM. TotalMem is the memory the GC may use, AvailMem is that minus the current load,
            // and LowMemory is set once the load reaches the GC's high-load threshold, whereas
            // Android reports system memory against its own low-memory threshold.
            var info = GC.GetGCMemoryInfo();
            outInfo.TotalMem = info.TotalAvailableMemoryBytes;
            outInfo.AvailMem = Math.Max(0, info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
            outInfo.LowMemory = info.MemoryLoadBytes >= info.HighMemoryLoadThresholdBytes;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }
            public bool LowMemory { get; set; }
            public long TotalMem { get; set; }
        }
    }

    /// <summary>Declares an activity in the manifest.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool ResizeableActivity { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }
}

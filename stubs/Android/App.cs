// Stand-in for Android.App (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. Activities, the application, services, dialogs, framework fragments, the manifest attributes and
// the activity manager, with only the members the app's code uses.
using System;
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
        public Intent Intent { get; set; }
        public Window Window { get; internal set; }
        public View CurrentFocus { get; internal set; }
        public LayoutInflater LayoutInflater { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }

        public View FindViewById(int id) => null;
        public T FindViewById<T>(int id) where T : View => null;
        public void SetContentView(int layoutResID) { }
        public void SetTheme(int resid) { }
        public bool RequestWindowFeature(WindowFeatures featureId) => false;
        public void RunOnUiThread(Action action) { }
        public void StartActivityForResult(Intent intent, int requestCode) { }
        public void FinishAffinity() { }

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
        public virtual void OnBackPressed() { }
        public virtual bool DispatchTouchEvent(MotionEvent ev) => false;
    }

    public enum Result { Canceled = 0 }

    public class Application : ContextWrapper
    {
        /// <summary>The application's context, reachable from anywhere.</summary>
        public static Context Context { get; internal set; }
        /// <summary>Posts to the UI thread.</summary>
        public static SynchronizationContext SynchronizationContext { get; internal set; }
    }

    public abstract class Service : ContextWrapper
    {
        public abstract IBinder OnBind(Intent intent);
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
        public void StopSelf() { }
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
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { }

            public Builder SetSmallIcon(int icon) => this;
            public Builder SetContentTitle(string title) => this;
            public Builder SetContentText(string text) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Notification Build() => null;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) { }
        public void Notify(int id, Notification notification) { }
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { }
    }

    public enum NotificationImportance { Default = 3 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => null;
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { }

        public Window Window { get; internal set; }

        public event EventHandler DismissEvent;

        public void SetTitle(string title) { }
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void Show() { }
        public void Hide() { }
        public void Cancel() { }
        public void Dismiss() { }
    }

    public class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public void SetMessage(string message) { }
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { }
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) { }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;

            public Builder(Context context) { _context = context; }
            public Builder(Context context, int themeResId) { _context = context; }

            public Builder SetTitle(string title) => this;
            public Builder SetMessage(string message) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetCancelable(bool cancelable) => this;
            public Builder SetView(View view) => this;
            public AlertDialog Create() => new AlertDialog(_context);
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context) { }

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
        public Android.Content.Res.Resources Resources { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
    }

    public class DialogFragment : Fragment
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => null;
        public void Show(FragmentManager manager, string tag) { }
        public void Dismiss() { }
    }

    public abstract class FragmentManager : Java.Lang.Object { }

    public class ActivityManager : Java.Lang.Object
    {
        public void GetMemoryInfo(MemoryInfo outInfo) { }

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

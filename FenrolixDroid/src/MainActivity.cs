/*
 * Hosts the app's main screen under MvvmCross. OnCreate themes the window, reads notification
 * extras, detects the WebView browser version and may start the background search service, then
 * initializes the StartViewModel, whose Loading changes drive the progress overlay. Every touch
 * passes through DispatchTouchEvent, which feeds the current BaseFragment and a swipe detector
 * that raises OnSwipe. OnResume starts a periodic location timer that writes into Settings and
 * hooks the rate and email dialogs, which OnPause unhooks. Share and the WebView update start
 * child activities whose results return to OnActivityResult by request code, and SplashScreen is
 * the launcher shown first.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Util;
using MvvmCross.Droid.Support.V7.AppCompat;
using Android.Widget;
using System;
using System.ComponentModel;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using Fenrolix.Droid.Fragments;
using System.Threading.Tasks;
using Android.Content;
using Fenrolix.ViewModels.Base;
using Android.Webkit;
using static Android.Views.View;
using Android.Graphics;
using Fenrolix.Droid.Enums;
using Fenrolix.Enums;
using System.Threading;
using Fenrolix.Droid.Helpers;
using Android.Net;
using Fenrolix.Helpers;
using Fenrolix.ViewModels.Start;
using Fenrolix.Interfaces;
using MvvmCross.ViewModels;
using Fenrolix.Services;
using SQLite;
using System.Linq;

namespace Fenrolix.Droid
{
    /// <summary>
    /// With SingleTop, a notification tap that reaches a running instance arrives in OnNewIntent
    /// instead of creating a new activity. The listed configuration changes are handled without
    /// recreating the activity, so rotation keeps timers and view state.
    /// </summary>
    [Activity(Theme = "@style/MyThemeSplash", Label = "Fenrolix Travel Search", ResizeableActivity = false, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    [MvxActivityPresentation]
    public class MainActivity : MvxAppCompatActivity<StartViewModel>
    {
        /// <summary>
        /// Request codes that tell OnActivityResult which child activity is answering: the share
        /// chooser or the WebView update page.
        /// </summary>
        public const int RequestCodeShare = 64321;
        public const int RequestCodeUpdateWebView = 64322;
        //** service
        private static Intent _serviceIntent;
        //** timer
        private Timer _locationTimer;
        /// <summary>
        /// One-shot timer that clears a pending notification query after 30 seconds. It is replaced
        /// on each new notification.
        /// </summary>
        public Timer NotifTimer;

        #region Lifecycle

        ~MainActivity()
        {
            Log.Debug(Tag, "MainActivity.Destructor");
        }

        public MainActivity()
        {
            Log.Debug(Tag, "MainActivity.Constructor");
        }

        /// <summary>
        /// Maps Settings.BackgroundColorId to a theme style, a background image and a status-bar
        /// color. Any id outside the three skins falls to the default theme, which uses a drawable
        /// instead of a plain color for the background image. Both views are null-checked, so a
        /// call made before the layout exists only sets the theme and the status bar.
        /// </summary>
        public void ChangeTheme()
        {
            var linearMain = FindViewById(Resource.Id.linearMain);
            var imgBg = FindViewById<ImageView>(Resource.Id.imgBg);

            int theme;
            int bg;
            int statusBar;
            switch (Settings.BackgroundColorId)
            {
                case (int)SkinsEnum.Blue:
                    theme = Resource.Style.MyTheme_Blue;
                    bg = Resource.Color.color_blue;
                    statusBar = Resource.Color.color_blue;
                    break;
                case (int)SkinsEnum.Gray:
                    theme = Resource.Style.MyTheme_Gray;
                    bg = Resource.Color.color_gray;
                    statusBar = Resource.Color.color_gray;
                    break;
                case (int)SkinsEnum.DarkGray:
                    theme = Resource.Style.MyTheme_DarkGray;
                    bg = Resource.Color.color_dark_gray;
                    statusBar = Resource.Color.color_dark_gray;
                    break;
                default:
                    theme = Resource.Style.MyTheme;
                    bg = Resource.Drawable.window_bg;
                    statusBar = Resource.Color.color_blue;
                    break;
            }

            SetTheme(theme);
            imgBg?.SetImageResource(bg);
            linearMain?.SetBackgroundResource(statusBar);

            // Above KitKat the translucent status flag is cleared and system bar backgrounds are
            // requested; without both, SetStatusBarColor has no visible effect.
            if (Build.VERSION.SdkInt > BuildVersionCodes.Kitkat)
            {
                Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                var color = ContextCompat.GetColor(this, statusBar);
                Window.SetStatusBarColor(new Android.Graphics.Color(color));
            }
        }

        /// <summary>
        /// Reacts only to the view model's Loading property and mirrors it onto the progress
        /// overlay.
        /// </summary>
        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName== "Loading")
            {
                SwitchProgressVisibiliy(ViewModel.Loading);
            }
        }

        /// <summary>
        /// Invisible rather than Gone keeps the overlay's space in the layout while it is hidden.
        /// Returns quietly when the layout has no mainProgress view.
        /// </summary>
        public void SwitchProgressVisibiliy(bool viewModelLoading)
        {
            var mainProgress = FindViewById<LinearLayout>(Resource.Id.mainProgress);
            if (mainProgress==null)
            {
                return;
            }
            Droid.Helpers.ViewHelper.Visibility(mainProgress, viewModelLoading ? ViewStates.Visible : ViewStates.Invisible);
        }

        /// <summary>
        /// Has an EventHandler-shaped signature so OnResume can attach it to
        /// CheckRateHelper.ShowRateDialog. ShowEmailDialog below is attached the same way.
        /// </summary>
        public void ShowRateDialog(object o, EventArgs eventArgs)
        {
            Droid.Fragments.DialogRateFragment.NewInstance().Show(FragmentManager, "dialog_show_rate");
        }

        public void ShowEmailDialog(object o, EventArgs eventArgs)
        {
            Droid.Fragments.DialogEmailFragment.NewInstance().Show(FragmentManager, "dialog_email_rate");
        }


        /// <summary>
        /// Stores the installer's package name and this app's package info on AppFenrolix. Flags 0
        /// request no extra sections, such as activities or signatures.
        /// </summary>
        private void SetPackageInfo()
        {
            AppFenrolix.InstallerPackageName = Android.App.Application.Context.PackageManager.GetInstallerPackageName(Android.App.Application.Context.PackageName);
            AppFenrolix.PackageInfo = Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetPackageInfo();

            RequestWindowFeature(WindowFeatures.NoTitle);

            // The layout must exist before ChangeTheme, which looks up linearMain and imgBg in it.
            SetContentView(Resource.Layout.activity_main);

            DisplayMetrics displaymetrics = Resources.DisplayMetrics;
            // A move must exceed a third of the screen width to count as a swipe, e.g. 360 px on a
            // 1080 px wide screen.
            _minSwipeWidth = displaymetrics.WidthPixels / 3;

            ChangeTheme();

            SetNotificationInfo(Intent);

            Task.Run(() =>
            {
                // A WebView must be created on the UI thread, so the user agent is read in a
                // posted callback, which catches what it raises itself.
                Android.App.Application.SynchronizationContext.Post((x) =>
                {
                    try
                    {
                        using (WebView wv = new WebView(Android.App.Application.Context))
                        {
                            // Takes the first browser token followed by a slash or space and a
                            // version, then splits it on '/'. For example, "Chrome/90.0.4430"
                            // gives Browser "Chrome", version "90.0.4430" and major "90". No
                            // match, or a token separated by a space, leaves too few parts and
                            // throws into the catch below.
                            string[] info = System.Text.RegularExpressions.Regex.Matches(wv.Settings.UserAgentString, @"(MSIE|(?!Gecko.+)Firefox|(?!AppleWebKit.+Chrome.+)Safari|(?!AppleWebKit.+)Chrome|AppleWebKit(?!.+Chrome|.+Safari)|Gecko(?!.+Firefox))(?: |\/)([\d\.apre]+)")[0].Value.Split('/');
                            AppFenrolix.Browser = info[0];
                            AppFenrolix.BrowserVersion = info[1];
                            AppFenrolix.BrowserVersionMajor = info[1].Split('.')[0];
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex, GetType().Name);
                    }
                }, null);
            });
            // The service is considered only when a positive check interval is set;
            // StarPersistentService then also requires at least one persistent search.
            if (Settings.PersistentNotificationsCheckInterval > 0)
            {
                StarPersistentService();
            }
            // The handler is attached before InitViewModel runs, so Loading changes raised during
            // initialization reach the progress overlay. Both steps run on a pool thread, not the
            // UI thread.
            Task.Run(async () => 
            {
                ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
                await ViewModel.InitViewModel();
            });
        }

        protected override void OnStart()
        {
            Log.Debug(Tag, "MainActivity.OnStart");
            base.OnStart();
        }

        protected override void OnResume()
        {
            Log.Debug(Tag, "MainActivity.OnResume");
            // Starts location checks only when they are allowed and not already running, so
            // repeated resumes don't stack timers.
            if (Settings.AllowLocation && _locationTimer == null)
            {
                StartLocationTimer();
            }
            base.OnResume();
            // An empty content frame means no screen has been presented yet, so the home screen is
            // shown.
            var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.content_frame);
            if (fragment == null)
            {
                ViewModel?.ShowHome();
            }
            // alert dialog
            CheckRateHelper.ShowRateDialog += ShowRateDialog;
            // Paired with the null assignments in OnPause, so each resume leaves exactly one
            // handler on each hook.
            CheckRateHelper.ShowEmailDialog += ShowEmailDialog;
        }

	    protected override void OnRestoreInstanceState(Bundle savedInstanceState)
	    {
		    base.OnRestoreInstanceState(savedInstanceState);
		    // Marks that the activity was rebuilt from saved state, for code that reads
		    // AppFenrolix.Restored.
		    AppFenrolix.Restored = true;
	    }

	    public override void OnRestoreInstanceState(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            Log.Debug(Tag, "MainActivity.OnRestoreInstanceState");
            base.OnRestoreInstanceState(savedInstanceState, persistentState);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            Log.Debug(Tag, "MainActivity.OnSaveInstanceState");
        }

        protected override void OnPause()
        {
            Log.Debug(Tag, "MainActivity.OnPause");
            // Assigning null drops every handler on these hooks, so dialogs requested while the
            // activity is paused are not shown.
            CheckRateHelper.ShowRateDialog = null;
            CheckRateHelper.ShowEmailDialog = null;

            base.OnPause();
        }

        protected override void OnStop()
        {
            Log.Debug(Tag, "MainActivity.OnStop");
            base.OnStop();

        }

        protected override void OnDestroy()
        {
            Log.Debug(Tag, "MainActivity.OnDestroy");

            // The location timer and the background service both end with the activity.
            DisposeLocationTimer();

            StopPersistentService();
                
            base.OnDestroy();
        }

        // for notification
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Activity.Intent still holds the launching intent here. The new intent is used only
            // when it carries a query id; otherwise the original extras are read again.
            SetNotificationInfo(intent.Extras?.ContainsKey("OpenQuery") == true ? intent : Intent);
            // Returns to the home screen whenever a notification query id is pending.
            if (App.IdQuery > 0)
            {
                ViewModel?.ShowHome();
            }
        }

        /// <summary>
        /// Copies the notification's query id (0 when absent), site name and DoNotOpenWebView flag
        /// into App statics. The whole step is skipped while the app is locked for an outdated
        /// WebView.
        /// </summary>
        private void SetNotificationInfo(Intent intent)
        {
            if (AppFenrolix.AppIsLockedDueToMinWebViewVersion)
            {
                return;
            }
            App.IdQuery = intent.GetIntExtra("OpenQuery", 0);
            App.SiteNamePersistant = intent.GetStringExtra("SiteName");
            App.DoNotOpenWebView = intent.GetBooleanExtra("DoNotOpenWebView", false);
            if (App.IdQuery > 0)
            {
                // Disposing the previous timer restarts the 30-second window for each new
                // notification.
                NotifTimer?.Dispose();
                // A zero period makes the timer fire once; it then clears the pending query id and
                // site name on a pool thread.
                NotifTimer = new Timer((state) =>
                {
                    App.IdQuery = 0;
                    App.SiteNamePersistant = string.Empty;
                }, null, TimeSpan.FromSeconds(30), TimeSpan.Zero);
                // Blocks touches on the whole window until ChangeTouchable(true) is called, and
                // drops the keyboard.
                ChangeTouchable(false);
                HideSoftKeyboard();
            }
        }
        #endregion


        #region Interface Implementation

        // clear memory
        public override void OnTrimMemory(TrimMemory level)
        {
            // Running levels arrive while the app is in the foreground and memory is short, so the
            // WebView cap is lowered. Background and hidden levels leave it unchanged, and any
            // other level is only logged.
            switch (level)
            {
                case TrimMemory.RunningCritical:
                case TrimMemory.RunningModerate:
                case TrimMemory.RunningLow:
                    AppFenrolix.DecreaseMaxWebViews();
                    break;
                case TrimMemory.UiHidden:
                case TrimMemory.Background:
                case TrimMemory.Moderate:
                case TrimMemory.Complete:
                    break;
                default:
                    Log.Debug("Fenrolix", level.ToString());
                    break;
            }

            base.OnTrimMemory(level);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The pick-activity result carries the chosen target as data. Its component name is
            // non-empty only when the user picked an app; that app is then launched and the choice
            // is reported to the server.
            if (requestCode== MainActivity.RequestCodeShare)
            {
                string shortStr = data?.Component?.FlattenToShortString();
                if (!string.IsNullOrEmpty(shortStr))
                {
                    StartActivity(data);
                    ViewModel.SendQueryToServer(false, shortStr, false);
                }
            }
            else if (requestCode== MainActivity.RequestCodeUpdateWebView)
            {
                // A cancelled WebView update is only logged; no retry happens here.
                if (resultCode.Equals(Result.Canceled))
                {
                    Logger.LogDiagnostic("WebView update was canceled", "MainActivity");
                }
            }
            else
            {
                Logger.LogDiagnostic("Unsupported requestCode", "OnActivityResult");
            }
        }

        //** back
        public override void OnBackPressed()
        {
            // Back is handled only when the content frame holds a BaseFragment; otherwise the
            // press is ignored. HandleBack returning false means the fragment consumed the press.
            if (SupportFragmentManager.FindFragmentById(Resource.Id.content_frame) is BaseFragment fragment)
            {
                if (!fragment.HandleBack())
                {
                    return;
                }
                // On the home screen, back asks for confirmation, and FinishAffinity closes every
                // activity in this task.
                if (fragment is HomeFragment)
                {
                    // The alert is awaited inside the UI-thread callback, so OnBackPressed returns
                    // before the user answers.
                    RunOnUiThread(async () =>
                    {
                        if (await SafeServiceContainer.Resolve<IUserInteraction>().DisplayNativeAlert(string.Empty, "Are you sure you want to exit?", "Ok", "Cancel"))
                        {
                            FinishAffinity();
                        }
                    });
                }
                else
                {
                    base.OnBackPressed();
                }
            }
        }

        /// <summary>
        /// Every touch goes first to the current fragment and to the swipe detector. The detector's
        /// result is ignored and the event is always passed on, so a swipe never blocks normal
        /// touch handling.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            if (SupportFragmentManager.FindFragmentById(Resource.Id.content_frame) is BaseFragment fragment)
            {
                fragment.ViewOnTouch(ev);
            }
            SwitchTouchAction(ev);
            return base.DispatchTouchEvent(ev);
        }
        #endregion

        //swipe
        #region Swipe
        public event SwipeHandler OnSwipe;
        /// <summary>
        /// Pairs a Down with its Up. A swipe needs the Up within twice TapTimeout and a move beyond
        /// _minSwipeWidth. Example on a 1080 px screen: Down at x 900, Up at x 400 gives deltaX 500
        /// &gt; 360, which is positive, so it is RightToLeft; 900 is past the midpoint 540, so it
        /// started on the right side. Vertical moves return true but raise no event.
        /// </summary>
        private bool SwitchTouchAction(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    {
                        // Milliseconds since the Unix epoch, compared against the clock again on
                        // Up.
                        _touchEventSwipeTime = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
                        _downX = e.GetX();
                        _downY = e.GetY();
                        return true;
                    }
                case MotionEventActions.Up:
                    {
                        // For example, a TapTimeout of 100 ms allows up to 199 ms; any slower
                        // gesture is not treated as a swipe.
                        int time = ViewConfiguration.TapTimeout * 2;
                        if (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds - _touchEventSwipeTime >= time)
                        {
                            return false;
                        }
                        _upX = e.GetX();
                        _upY = e.GetY();
                        float deltaX = _downX - _upX;
                        float deltaY = _downY - _upY;
                        //HORIZONTAL SCROLL
                        if (Math.Abs(deltaX) > _minSwipeWidth)
                        {
                            // The start side is judged from the Down position against half the
                            // screen width; a Down exactly on the midpoint counts as left.
                            int horEdge = Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels / 2;
                            var startedOnLeftSide = _downX > horEdge ? false : true;
                            Log.Debug("FenrolixSwipe", "startedOnLeftSide: " + startedOnLeftSide);
                            if (deltaX < 0)
                            {
                                OnLeftToRightSwipe(startedOnLeftSide);
                                return true;
                            }
                            if (deltaX > 0)
                            {
                                OnRightToLeftSwipe(startedOnLeftSide);
                                return true;
                            }
                        }
                        // VERTICAL SCROLL
                        if (Math.Abs(deltaY) > _minSwipeWidth)
                        {
                            if (deltaY < 0)
                            {
                                return true;
                            }
                            if (deltaY > 0)
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                default:
                    return false;
            }
        }

        private static readonly string logTag = "ActivitySwipeDetector";
        /// <summary>
        /// Each of these two methods maps its direction and the start side to one of four
        /// SwipeDirection values for OnSwipe subscribers.
        /// </summary>
        public void OnRightToLeftSwipe(bool startedOnLeftSide)
        {
            Log.Info(logTag, "RightToLeftSwipe!");
            OnSwipe?.Invoke(this, new LayoutTouchEventArgs() { SwipeDirection = startedOnLeftSide ? SwipeDirection.RightToLeftStartedOnLeftSide : SwipeDirection.RightToLeftStartedOnRightSide });
        }
        public void OnLeftToRightSwipe(bool startedOnLeftSide)
        {
            Log.Info(logTag, "LeftToRightSwipe!");
            OnSwipe?.Invoke(this, new LayoutTouchEventArgs() { SwipeDirection = startedOnLeftSide ? SwipeDirection.LeftToRightStartedOnLeftSide : SwipeDirection.LeftToRightStartedOnRightSide });
        }

        #endregion

        #region Background service
        /// <summary>
        /// Blocks the calling thread while it ensures the Search table exists and counts persistent
        /// searches. With none, no service is started. The start itself is posted to a pool thread.
        /// </summary>
        public void StarPersistentService()
        {
            Db.Connection.CreateTableAsync<Fenrolix.Models.Search.Search>().Wait();
            var persistentCount = Db.Connection.Table<Fenrolix.Models.Search.Search>().Where(s => s.IsPersistent).CountAsync();
            if (persistentCount.Result <= 0)
            {
                return;
            }
            if (_serviceIntent == null)
            {
                _serviceIntent = new Intent(this, typeof(Droid.Service.FenrolixService));
            }
            Task.Run(() => StartService(_serviceIntent));
        }

        public void StopPersistentService()
        {
            // Builds the intent when needed, so stopping works even if nothing was started in this
            // process.
            if (_serviceIntent == null)
            {
                _serviceIntent = new Intent(this, typeof(Droid.Service.FenrolixService));
            }
            StopService(_serviceIntent);
        }
        #endregion

        #region Timer methods

        /// <summary>
        /// Schedules location checks every 6 hours in production, or every 5 minutes otherwise,
        /// continuing from Settings.LocationCheckedTime. Example with 5 minutes: a check 2 minutes
        /// ago gives beforeCheck = now + 180000 ms, inside the window, so the first run waits 3
        /// minutes. A check older than the interval, or a stored time of 0, makes the first run
        /// immediate.
        /// </summary>
        private void StartLocationTimer()
        {
            var tsStart = TimeSpan.Zero;
            try
            {
                int locationCheckIntervalInMilliseconds = new AndroidPlatformDetails().IsProduction() ? 1000 * 60 * 60 * 6 : 1000 * 60 * 5;
                var tsPeriod = TimeSpan.FromMilliseconds(locationCheckIntervalInMilliseconds);
                long nowMilliseconds = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                var beforeCheckLocationTime = Settings.LocationCheckedTime + locationCheckIntervalInMilliseconds;
                var nextCheckLocationTime = nowMilliseconds + locationCheckIntervalInMilliseconds;
                // The upper bound holds only when the stored time is not in the future; a future
                // time also falls back to an immediate run.
                if (beforeCheckLocationTime > nowMilliseconds && beforeCheckLocationTime < nextCheckLocationTime)
                {
                    tsStart = TimeSpan.FromMilliseconds(beforeCheckLocationTime - nowMilliseconds);
                }
                _locationTimer = new Timer(_ =>
                {
                    // The time is saved before the lookup, so a failed or empty lookup still
                    // counts as a check.
                    Settings.LocationCheckedTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                    var location = SafeServiceContainer.Resolve<ILocationHelper>().GetLocation();
                    if (location == null)
                    {
                        return;
                    }
                    // Country and coordinates are saved independently; a location with a country
                    // but no coordinates updates only the country.
                    if (!string.IsNullOrEmpty(location.CountryCode))
                    {
                        Settings.LastLocationCountry = location.CountryCode;
                    }
                    if (location.Coordinates == null)
                    {
                        return;
                    }
                    Settings.Latitude = location.Coordinates.Latitude;
                    Settings.Longitude = location.Coordinates.Longitude;
                }, null, tsStart, tsPeriod);
            }
            catch (Exception exc)
            {
                // Resetting the stored time makes the next start run a check immediately.
                Settings.LocationCheckedTime = 0;
                Logger.LogError(exc, "MainActivity");
            }
        }

        /// <summary>
        /// Disposing and starting again recomputes the first due time from the last check, instead
        /// of keeping the old schedule.
        /// </summary>
        public void RestartLocationTimer()
        {
            DisposeLocationTimer();
            StartLocationTimer();
        }

        public void StopLocationTimer()
        {
            DisposeLocationTimer();
        }

        private void DisposeLocationTimer()
        {
            if (_locationTimer == null)
            {
                return;
            }
            _locationTimer.Dispose();
            _locationTimer = null;
        }
        #endregion

        /// <summary>
        /// Opens the WebView store page. The market scheme throws ActivityNotFoundException when no
        /// store app handles it, so the same page is then opened over https. Both paths report to
        /// OnActivityResult under RequestCodeUpdateWebView.
        /// </summary>
        public void StartWebViewUpdateIntent()
        {
            try
            {
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=com.google.android.webview"));
                intent.AddFlags(ActivityFlags.ClearTask);
                StartActivityForResult(intent, RequestCodeUpdateWebView);
            }
            catch (ActivityNotFoundException ex)
            {
                Logger.LogDiagnostic("Play market not installed: " + ex.Message, "MainActivity");
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.google.android.webview"));
                StartActivityForResult(intent, RequestCodeUpdateWebView);
            }
        }

        /// <summary>
        /// The flag change is posted to the UI thread through the application's synchronization
        /// context, so it happens after this method returns, not during it.
        /// </summary>
        public void ChangeTouchable(bool canTouchView)
        {
            Android.App.Application.SynchronizationContext.Post((x) =>
            {
                if (canTouchView)
                {
                    Window.ClearFlags(WindowManagerFlags.NotTouchable);
                }
                else
                {
                    // Passing the same value as flags and mask sets only NotTouchable and leaves
                    // other window flags unchanged.
                    Window.SetFlags(WindowManagerFlags.NotTouchable, WindowManagerFlags.NotTouchable);
                }
            }, null);
        }

        /// <summary>
        /// Hides the keyboard for the focused view. With no input service or no focused view, it
        /// does nothing.
        /// </summary>
        public void HideSoftKeyboard()
        {
            if (!(GetSystemService(Context.InputMethodService) is Android.Views.InputMethods.InputMethodManager imm))
            {
                return;
            }
            var view = CurrentFocus;
            if (view != null)
            {
                view.ClearFocus();
                imm.HideSoftInputFromWindow(view.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// The send intent is wrapped in a pick-activity intent, so the chosen app comes back to
        /// OnActivityResult under RequestCodeShare instead of being launched directly.
        /// </summary>
        public void Share()
        {
            var shareIntent = new Intent();
            shareIntent.SetAction(Intent.ActionSend);
            shareIntent.PutExtra(Intent.ExtraSubject, "Fenrolix Travel Search");
            shareIntent.PutExtra(Intent.ExtraText, "Hello! Found this new travel app and thought you'd be interested. Please visit:  http://www.travelsearch.example/download");
            shareIntent.SetType("text/plain");

            var intent = new Intent();
            intent.SetAction(Intent.ActionPickActivity);
            intent.PutExtra(Intent.ExtraTitle, "Fenrolix Travel Search");
            intent.PutExtra(Intent.ExtraIntent, shareIntent);
            StartActivityForResult(intent, RequestCodeShare);
        }

        private void StartServiceWithIntent()
        {
            StartService(_serviceIntent);
        }

        private const string Tag = "Fenrolix";
        /// <summary>
        /// Coordinates of the last Down and Up, read by SwitchTouchAction.
        /// </summary>
        private float _downX;
        private float _downY;
        private float _upX;
        private float _upY;
        /// <summary>
        /// Milliseconds since the Unix epoch at the last Down.
        /// </summary>
        private double _touchEventSwipeTime;
        /// <summary>
        /// Minimum swipe distance in pixels, a third of the screen width, set in OnCreate.
        /// </summary>
        private int _minSwipeWidth;
    }


    /// <summary>
    /// Launcher activity. NoHistory drops it from the back stack once another activity opens, and
    /// it stays portrait while MvvmCross setup runs behind its layout.
    /// </summary>
    [Activity(Theme = "@style/MyThemeSplash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    [MvxActivityPresentation]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen()
            : base(Resource.Layout.activity_splashscreen)
        {
            ChangeTheme();
        }

        public void ChangeTheme()
        {
        }
    }
}

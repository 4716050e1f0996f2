/*
 * Provides the shared MvvmCross fragment base. The non-generic layer inflates the layout named by
 * FragmentId, finds the slide-menu views and decides how a back press is used. The generic layer
 * implements the menu, the progress overlay and the web loading icons for a typed view model.
 * OnCreateView must run before the other members, because they look views up through InflatedView.
 * OnResume wires the view model's Loading changes, its SwitchSlidingMenu and StopLoading events
 * and the menu click handlers, and OnPause removes them. Menu toggles go through one static
 * ActionQueue, and several members read or set app-wide AppFenrolix state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using Android.Widget;
using MvvmCross.Commands;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.ViewModels;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Services;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Services;
using Fenrolix.ViewModels.Base;
using Fenrolix.ViewModels.Form;
using Fenrolix.ViewModels.Home;
using FFImageLoading;
using Menu = Fenrolix.Models.Menu;
using Android.OS;
using Android.Views.InputMethods;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using IMvxBindingContextOwner = MvvmCross.Binding.BindingContext.IMvxBindingContextOwner;

namespace Fenrolix.Droid.Fragments
{
    public abstract class BaseFragment : MvxFragment
    {
        /// <summary>
        /// Static, so every fragment deriving from this class queues its slide-menu toggles through
        /// the same ActionQueue.
        /// </summary>
        protected static ActionQueue ActionQueue = new ActionQueue();

        /// <summary>
        /// Root view from BindingInflate in OnCreateView; it is null before then, and every view
        /// lookup in these classes goes through it.
        /// </summary>
        public View InflatedView { get; set; }

        /// <summary>
        /// Slide-menu views found in OnCreateView; any of them is null when the layout lacks that
        /// id, and InitSlidingMenu checks this only for SlideMenuItemsContainer.
        /// </summary>
        protected LinearLayout ContainerSlideMenu;
        protected LinearLayout ContainerSlideMenuBg;
        protected RelativeLayout LSlideMenu;
        protected LinearLayout SlideMenuItemsContainer;
        /// <summary>
        /// Overlay flags read by HandleBack; the Switch overrides in BaseFragment&lt;TViewModel&gt;
        /// set them as they show or hide each overlay.
        /// </summary>
        public bool IsOpenSlidingMenu { get; set; }
        public bool IsVisibleProgress { get; set; }
        public bool IsVisibleWebLoadingIcon { get; set; }

        /// <summary>
        /// Modes for SwitchWebLoadingIcon: ModeLeft works on the logo area, ModeRight on the
        /// spinner area, and ModeBoth on both.
        /// </summary>
        public const int ModeLeft = 1;
        public const int ModeRight = 2;
        public const int ModeBoth = 3;

        /// <summary>
        /// Layout resource id that OnCreateView inflates.
        /// </summary>
        protected abstract int FragmentId { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the returned view comes from BindingInflate, so the
            // layout's MvvmCross bindings attach to this fragment.
            base.OnCreateView(inflater, container, savedInstanceState);

            InflatedView = this.BindingInflate(FragmentId, null);

            // FindViewById returns null for ids that are absent from this layout, so screens
            // without a slide menu leave these fields null.
            LSlideMenu = InflatedView.FindViewById<RelativeLayout>(Resource.Id.LSldeMenu);
            ContainerSlideMenu = InflatedView.FindViewById<LinearLayout>(Resource.Id.ContainerSlideMenu);
            SlideMenuItemsContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.SlideMenuItemsContainer);
            ContainerSlideMenuBg = InflatedView.FindViewById<LinearLayout>(Resource.Id.ContainerSlideMenuBg);

            return InflatedView;
        }


        public virtual void ViewOnTouch(MotionEvent ev)
        {
            
        }

        /// <summary>
        /// Empty here; BaseFragment&lt;TViewModel&gt; overrides the three Switch methods, so
        /// HandleBack can close overlays without knowing the view model type.
        /// </summary>
        public virtual void SwitchSlidingMenu(object o, System.EventArgs eventArgs)
        {
        }

        public virtual void SwitchProgressVisibiliy(bool val)
        {
        }

        public virtual void SwitchWebLoadingIcon(bool val,int mode)
        {
        }

        /// <summary>
        /// Closes at most one overlay per call, in the order slide menu, progress, web loading
        /// icon, and returns false to report that the press was used. It returns true only when
        /// none was open. Example: with the menu and progress both showing, the first press closes
        /// the menu, the second hides progress, and the third returns true.
        /// </summary>
        public virtual bool HandleBack()
        {
            if (IsOpenSlidingMenu)
            {
                SwitchSlidingMenu(null, null);
                return false;
            }
            if (IsVisibleProgress)
            {
                SwitchProgressVisibiliy(false);
                return false;
            }
            if (IsVisibleWebLoadingIcon)
            {
                // ModeBoth clears both the logo and the spinner areas, whichever one was shown.
                SwitchWebLoadingIcon(false, BaseFragment.ModeBoth);
                return false;
            }
            return true;
        }

    }

    /// <summary>
    /// OnResume and OnPause skip the view model wiring when ViewModel is not a CommonViewModel;
    /// InitSlidingMenu reads all its titles from CommonViewModel and so needs one.
    /// </summary>
    public abstract class BaseFragment<TViewModel> : BaseFragment where TViewModel : class, IMvxViewModel
    {
        #region Fields
        /// <summary>
        /// Each LoadingCallback call adds LoadingCallbackInterval to LoadingElapsed, and Loading is
        /// raised once the total reaches LoadingCallbackOn.
        /// </summary>
        protected const int LoadingCallbackInterval = 250;
        protected const int LoadingCallbackOn = 1000;
        /// <summary>
        /// Set by OrientationChanged when the new orientation differs from the stored app-wide one.
        /// </summary>
        protected bool IsOrientationChanged;
        /// <summary>
        /// Tap counter and first-tap time for OpenDialog's gesture; a _startMillis of 0 means no
        /// sequence is in progress.
        /// </summary>
        int _count;
        double _startMillis;
        #endregion

        #region Properties

        /// <summary>
        /// Hides the base property behind a cast, which throws if base.ViewModel holds an object of
        /// another type.
        /// </summary>
        public new TViewModel ViewModel
        {
            get { return (TViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }

        protected List<Menu> MenuItems { get; set; }

        /// <summary>
        /// The as-cast never throws; it gives null when the view model does not derive from
        /// CommonViewModel.
        /// </summary>
        CommonViewModel CommonViewModel => ViewModel as CommonViewModel;

        /// <summary>
        /// Bookkeeping for the delayed loading indicator; LoadingCallback and StopLoadingTimer both
        /// clear LoadingTimer.
        /// </summary>
        public int LoadingElapsed { get; set; }
        public Timer LoadingTimer { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Toggles the menu inside ActionQueue.AddAndExecute. While the app is locked for its
        /// WebView version, the toggle is replaced by a version check and the menu stays as it is.
        /// </summary>
        public override void SwitchSlidingMenu(object o, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (AppFenrolix.AppIsLockedDueToMinWebViewVersion)
                {
                    CheckWebViewVersion();
                }
                else
                {
                    // Takes focus off a search box, if the layout has one, before the menu covers
                    // it.
                    var editText = InflatedView.FindViewById<EditText>(Resource.Id.edit_search);
                    editText?.ClearFocus();

                    // The flag flips first, so the branch below runs for the new state.
                    IsOpenSlidingMenu = !IsOpenSlidingMenu;
                    TranslateAnimation animation;

                    if (IsOpenSlidingMenu)
                    {
                        // Opening makes all three layers visible before animating. Closing leaves
                        // them visible until SlideMenuAnimationListener sets them Gone when the
                        // slide-out ends.
                        ViewHelper.Visibility(LSlideMenu, ViewStates.Visible);
                        ViewHelper.Visibility(ContainerSlideMenu, ViewStates.Visible);
                        ViewHelper.Visibility(ContainerSlideMenuBg, ViewStates.Visible);

                        var fadeIn = new AlphaAnimation(0f, 1f) {Duration = 200};

                        // The view alpha is set to 1 in both branches, so the 200 ms
                        // AlphaAnimation alone decides how opaque the background looks.
                        ContainerSlideMenuBg.Alpha = 1f;
                        ContainerSlideMenuBg.StartAnimation(fadeIn);

                        // Slides in from one menu width to the left of its laid-out place.
                        animation = new TranslateAnimation(-ContainerSlideMenu.Width, 0, 0, 0);
                    }
                    else
                    {
                        var fadeOut = new AlphaAnimation(1f, 0f) {Duration = 200};

                        ContainerSlideMenuBg.Alpha = 1f;
                        ContainerSlideMenuBg.StartAnimation(fadeOut);
                        // The reverse slide ends one width to the left, and the listener then
                        // hides the three views.
                        animation = new TranslateAnimation(0, -ContainerSlideMenu.Width, 0, 0);
                        animation.SetAnimationListener(
                            new SlideMenuAnimationListener(LSlideMenu, ContainerSlideMenu, ContainerSlideMenuBg));
                    }
                    // Both directions use 200 ms with acceleration, matching the background fade.
                    animation.Duration = 200;
                    animation.Interpolator = new AccelerateInterpolator();
                    ContainerSlideMenu.StartAnimation(animation);


                }
            });

        }

        /// <summary>
        /// Only the Loading property is acted on. This handler is attached in OnResume only when
        /// CommonViewModel exists, so the property is non-null here.
        /// </summary>
        void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                case "Loading":
                    SwitchProgressVisibiliy(CommonViewModel.Loading);
                    break;
            }
        }

        /// <summary>
        /// Does nothing, and leaves IsVisibleProgress unchanged, when the layout has no
        /// progress_bar_show view.
        /// </summary>
        public override void SwitchProgressVisibiliy(bool val)
        {
            var progressView = InflatedView.FindViewById<LinearLayout>(Resource.Id.progress_bar_show);

            if (progressView == null)
            {
                return;
            }

            IsVisibleProgress = val;
            ViewHelper.Visibility(progressView, val ? ViewStates.Visible : ViewStates.Gone);
        }

        /// <summary>
        /// IsVisibleWebLoadingIcon records the requested state whatever the mode. Showing adds a
        /// WebView that fills the area, with a white background, and loads the bundled blank.html
        /// asset. Hiding navigates the first child to about:blank if it is a WebView and then
        /// removes all children.
        /// </summary>
        public override void SwitchWebLoadingIcon(bool val, int mode)
        {
            IsVisibleWebLoadingIcon = val;

            if (mode.Equals(ModeLeft) || mode.Equals(ModeBoth))
            {
                var lImage = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_logo_fenrolix);
                ViewHelper.Visibility(lImage, val ? ViewStates.Visible : ViewStates.Gone);

                if (val)
                {
                    var webView = new WebView(Activity);
                    var linearLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                    lImage.AddView(webView, linearLayoutParams);

                    webView.Background = new ColorDrawable(Color.Rgb(255, 255, 255));
                    webView.LoadUrl("file:///android_asset/blank.html");
                }
                else
                {
                    if (lImage.GetChildAt(0) is WebView view)
                    {
                        view.LoadUrl("about:blank");
                    }
                    lImage.RemoveAllViews();
                }
            }

            // The same steps for the spinner area; with ModeBoth both blocks run.
            if (mode.Equals(ModeRight) || mode.Equals(ModeBoth))
            {
                var lSpinner = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_spinner);

                ViewHelper.Visibility(lSpinner, val ? ViewStates.Visible : ViewStates.Gone);

                if (val)
                {
                    var webView = new WebView(Activity);
                    var linearLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    lSpinner.AddView(webView, linearLayoutParams);
                    webView.Background = new ColorDrawable(Color.Rgb(255, 255, 255));

                    webView.LoadUrl("file:///android_asset/blank.html");
                }
                else
                {
                    if (lSpinner.GetChildAt(0) is WebView view)
                    {
                        view.LoadUrl("about:blank");
                    }
                    lSpinner.RemoveAllViews();
                }
            }
        }

        /// <summary>
        /// The state argument is ignored. Example at 250 ms per call: calls one to three raise
        /// LoadingElapsed to 250, 500 and 750. The fourth reaches 1000, resets it to 0, sets
        /// Loading on a CommonViewModel, and halts LoadingTimer with an infinite due time and
        /// period before dropping the reference.
        /// </summary>
        protected void LoadingCallback(object state)
        {
            LoadingElapsed += LoadingCallbackInterval;

            if (LoadingElapsed >= LoadingCallbackOn)
            {
                LoadingElapsed = 0;
                if (ViewModel is CommonViewModel viewModel)
                {
                    viewModel.Loading = true;
                }

                if (LoadingTimer != null)
                {
                    LoadingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    LoadingTimer = null;
                }
            }
        }

        /// <summary>
        /// Attached to the StopLoading event in OnResume; a second call finds null and returns.
        /// </summary>
        protected void StopLoadingTimer()
        {
            if (LoadingTimer == null)
                return;

            LoadingTimer.Dispose();
            LoadingTimer = null;
        }

        /// <summary>
        /// SwitchSlidingMenu calls this instead of toggling the menu while the app is locked.
        /// </summary>
        protected void CheckWebViewVersion()
        {
            AndroidUtils.CheckWebViewVersion(Activity, true);
        }

        /// <summary>
        /// A null stored orientation counts as a change, so the first call after start always sets
        /// IsOrientationChanged to true.
        /// </summary>
        protected void OrientationChanged(Android.Content.Res.Orientation newConfigOrientation)
        {
            IsOrientationChanged = AppFenrolix.CurrentOrientation == null || AppFenrolix.CurrentOrientation != newConfigOrientation;
            AppFenrolix.CurrentOrientation = newConfigOrientation;
        }

        /// <summary>
        /// Empty hooks; the Home menu entry calls both before navigating back, and subclasses
        /// override them to hide their keyboard and help dialog.
        /// </summary>
        protected virtual void HideSoftKeyboard()
        {

        }

        protected virtual void HideDialogHelp()
        {

        }

        /// <summary>
        /// Builds the entries and adds one TextView per entry to SlideMenuItemsContainer, returning
        /// early when the layout has no container. Each call creates a new MenuItems list and
        /// appends views to whatever the container already holds.
        /// </summary>
        protected void InitSlidingMenu()
        {
            if (SlideMenuItemsContainer == null)
            {
                return;
            }

            MenuItems = new List<Menu>();

            // Home always closes the menu. On a FormViewModel it also hides the keyboard and help,
            // calls GoBackExecute until it returns true, and then closes the view.
            MenuItems.Add(new Menu {Title = CommonViewModel.HomeTitle, Command = new SafeCommand(() =>
            {
                SwitchSlidingMenu(null, null);

                if (!(ViewModel is FormViewModel viewModel))
                {
                    return;
                }

                HideSoftKeyboard();
                HideDialogHelp();

                var success = false;
                while (!success)
                {
                    success = viewModel.GoBackExecute();
                }
                viewModel.CloseView();
                
            }) });
            // These entries take their title and command straight from CommonViewModel.
            MenuItems.Add(new Menu { Title = CommonViewModel.FaqTitle, Command = CommonViewModel.NavigateFaqLinkViewModel });
            MenuItems.Add(new Menu { Title = CommonViewModel.UserAgreementTitle, Command = CommonViewModel.NavigateUserLinkViewModel });
            MenuItems.Add(new Menu { Title = CommonViewModel.PrivacyPolicyTitle, Command = CommonViewModel.NavigatePrivacyLinkViewModel });
            MenuItems.Add(new Menu { Title = CommonViewModel.SendFeedbackTitle, Command = CommonViewModel.NavigateSendFeedbackCommand });
            MenuItems.Add(new Menu { Title = CommonViewModel.RateThisAppTitle, Command = CommonViewModel.OpenRaitingBrowserCommand });
            MenuItems.Add(new Menu { Title = CommonViewModel.AboutTitle, Command = CommonViewModel.NavigateAboutLinkViewModel });
            MenuItems.Add(new Menu
            {
                Title = CommonViewModel.SettingsTitle,
                Command = CommonViewModel.OpenSettingsCommand
            });
            MenuItems.Add(new Menu
            {
                Title = CommonViewModel.SkinsTitle,
                Command = new MvxCommand(() =>
                {
                    // Shows the skin dialog on the activity's FragmentManager, then raises the
                    // view model's SwitchSlidingMenu event, which OnResume wired to
                    // SwitchSlidingMenu, so the menu closes.
                    DialogSkinFragment.NewInstance().Show(Activity.FragmentManager, "dialog");
                    CommonViewModel.SwitchSlidingMenu?.Invoke(null, null);
                })
            });

            // The three developer entries are added only in developer mode and only on a
            // HomeViewModel.
            if (DeveloperOptions.DEVELOPER_MODE && ViewModel is HomeViewModel)
            {
                MenuItems.Add(new Menu
                {
                    Title = CommonViewModel.UpdateSettingsText,
                    Command = CommonViewModel.UpdateSettingsCommand
                });
                MenuItems.Add(new Menu
                {
                    Title = CommonViewModel.ChangeServer,
                    Command = CommonViewModel.ChangeServerCommand
                });
                MenuItems.Add(new Menu
                {
                    Title = CommonViewModel.ShowAlertText,
                    Command = CommonViewModel.ShowAlertCommand
                });
            }
            // An exception from any AddMenuItem is logged under the fragment's type name and stops
            // the remaining items from being added.
            try
            {
                foreach (var item in MenuItems)
                {
                    AddMenuItem(item);
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(exception, GetType().Name);
            }
        }

        /// <summary>
        /// Null items are skipped. Each entry is a white 20 sp TextView with 20 px horizontal and
        /// 10 px vertical padding, and a click executes its command with a null parameter.
        /// </summary>
        protected void AddMenuItem(Menu menuItem)
        {
            if (menuItem == null)
            {
                return;
            }

            var tbMenuItem = new TextView(Activity);
            var linearLayoutParams =
                new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            tbMenuItem.Text = menuItem.Title;
            tbMenuItem.SetTextColor(Color.ParseColor("#ffffff"));
            tbMenuItem.SetTextSize(ComplexUnitType.Sp, 20);
            tbMenuItem.SetPadding(20, 10, 20, 10);
            tbMenuItem.LayoutParameters = linearLayoutParams;
            tbMenuItem.Click += (sender, args) =>
            {
                menuItem.Command.Execute(null);
            };

            SlideMenuItemsContainer.AddView(tbMenuItem);
        }

        /// <summary>
        /// These overloads take a view or an id; a null view, or an id not found in InflatedView,
        /// makes them do nothing. Removing a handler needs the same delegate instance that was
        /// added.
        /// </summary>
        public void SetClickEventHandler(View view, EventHandler onClick)
        {
            if (view != null)
            {
                view.Click += onClick;
            }
        }

        public void UnsetClickEventHandler(View view, EventHandler onClick)
        {
            if (view != null)
            {
                view.Click -= onClick;
            }
        }

        public void SetClickEventHandler(int id, EventHandler onClick)
        {
            var view = InflatedView.FindViewById(id);
            if (view != null)
            {
                view.Click += onClick;
            }
        }

        public void UnsetClickEventHandler(int id, EventHandler onClick)
        {
            var view = InflatedView.FindViewById(id);
            if (view != null)
            {
                view.Click -= onClick;
            }
        }

        /// <summary>
        /// Sets a property by name through reflection on the view's runtime type, so the value must
        /// match that property's type. A missing view or property is ignored. Example:
        /// SetViewPropertyText(id, text) sets the Text property of a TextView.
        /// </summary>
        protected void SetViewProperty(int id, string propertyName, Object value)
        {
            var view = InflatedView.FindViewById(id);

            if (view == null)
            {
                return;
            }

            var prop = view.GetType().GetProperty(propertyName);
            if (null != prop)
            {
                prop.SetValue(view, value);
            }
        }

        protected void SetViewPropertyVisibility(int id, ViewStates value)
        {
            SetViewProperty(id, "Visibility", value);
        }

        protected void SetViewPropertyText(int id, string text)
        {
            SetViewProperty(id, "Text", text);
        }

        /// <summary>
        /// Acts only when the id resolves to a CheckBox.
        /// </summary>
        protected void SetCheckBoxCheckedEventHandler(int id, EventHandler<CompoundButton.CheckedChangeEventArgs> onCheckedChange)
        {
            if (InflatedView.FindViewById(id) is CheckBox view)
            {
                view.CheckedChange += onCheckedChange;
            }
        }

        protected void UnsetCheckBoxCheckedEventHandler(int id, EventHandler<CompoundButton.CheckedChangeEventArgs> onCheckedChange)
        {
            if (InflatedView.FindViewById(id) is CheckBox view)
            {
                view.CheckedChange -= onCheckedChange;
            }
        }

        /// <summary>
        /// Sets AppFenrolix.ViewIsOpening at once and schedules it back to false about one second
        /// later.
        /// </summary>
        protected void DisableAndEnableOpeningView()
        {
            DisableOpeningView();
            EnableOpeningView();
        }

        protected void DisableOpeningView()
        {
            AppFenrolix.ViewIsOpening = true;
        }

        protected void EnableOpeningView()
        {
            // Runs on the thread pool and returns at once; the flag is cleared from that thread
            // after the delay.
            Task.Run(async () =>
            {
                await Task.Delay(1000);
                AppFenrolix.ViewIsOpening = false;
            });
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Subscribes only when the view model is a CommonViewModel. StopLoading is removed before
        /// being added, so repeated resumes leave one subscription. Raising Loading makes the
        /// progress overlay match the current value right away.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (CommonViewModel != null)
            {
                CommonViewModel.PropertyChanged += ViewModelOnPropertyChanged;
                CommonViewModel.SwitchSlidingMenu += SwitchSlidingMenu;
                CommonViewModel.StopLoading -= StopLoadingTimer;
                CommonViewModel.StopLoading += StopLoadingTimer;
                CommonViewModel.RaisePropertyChanged("Loading");
                EnableOpeningView();
            }
            // Both the menu container and the menu icon toggle the menu; OnPause removes the same
            // handlers.
            SetClickEventHandler(ContainerSlideMenu, SwitchSlidingMenu);
            SetClickEventHandler(Resource.Id.l_slide_menu_icon, SwitchSlidingMenu);
        }

        public override void OnPause()
        {
            base.OnPause();
            if (CommonViewModel != null)
            {
                CommonViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
                // Cleared entirely rather than unsubscribed, which also drops handlers other code
                // may have added; StopLoading stays attached, as it is raised once the opened form
                // has paused this screen, and a resume attaches it only once.
                CommonViewModel.SwitchSlidingMenu = null;
            }
            UnsetClickEventHandler(ContainerSlideMenu, SwitchSlidingMenu);
            UnsetClickEventHandler(Resource.Id.l_slide_menu_icon, SwitchSlidingMenu);
        }
        #endregion

        /// <summary>
        /// Shows a non-cancelable alert on the fifth call within three seconds of the first.
        /// Example: calls at 0, 0.5, 1, 1.5 and 2 s reach a count of 5, show the alert and reset
        /// _startMillis. A call 3.1 s after the first starts a new count of 1.
        /// </summary>
        protected void OpenDialog(object sender, EventArgs e)
        {
            // Milliseconds of local time since DateTime.MinValue; only differences between two
            // readings are used.
            double currentMillis = (DateTime.Now - DateTime.MinValue).TotalMilliseconds;

            if (_startMillis.Equals(0) || ((currentMillis - _startMillis) > 3000))
            {
                _startMillis = currentMillis;
                _count = 1;
            }
            else
            {
                _count++;
            }

            if (_count != 5)
                return;

            new UserInteraction().AlertNotCancelable(DialogService.Message(true));
            _startMillis = 0;
        }
    }
}

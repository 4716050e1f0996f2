/*
 * Home screen fragment, placed in the content frame under the start view model, that turns taps on
 * five buttons into view-model form openings and counts taps on the home container to toggle
 * developer mode. Click handlers are attached in OnResume and detached in OnPause, so they only
 * fire while the fragment is resumed. OnResume also calls CheckWebViewVersion. The sliding menu is
 * built when the view is created and rebuilt whenever developer mode is toggled here.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.ViewModels.Home;
using Fenrolix.ViewModels.Start;
using Color = Android.Graphics.Color;

namespace Fenrolix.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, isParentFragment: true)]
    public class HomeFragment : BaseFragment<HomeViewModel>
    {
        /// <summary>
        /// Counts taps on the home container and goes back to zero on the tenth. It is not reset in
        /// OnPause, so taps add up across pause and resume for as long as this fragment instance
        /// lives.
        /// </summary>
        private int _homeContainerClickCount = 0;

        protected override int FragmentId
        {
            get { return Resource.Layout.fragment_home; }
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            // The fragment's own orientation handling runs before the base class sees the change.
            OrientationChanged(newConfig.Orientation);
            base.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Taps 1 to 9 only increment the counter. Tap 10 resets it, flips developer mode, rebuilds
        /// the slide menu and shows a toast naming the new state.
        /// </summary>
        private void OnClickHomeContainer(object sender, EventArgs eventArgs)
        {
            _homeContainerClickCount++;
            if (_homeContainerClickCount != 10) return;

            _homeContainerClickCount = 0;
            DeveloperHelper.ChangeDeveloperMode();
            // The menu item container is emptied first, so the rebuild starts from an empty
            // container.
            InflatedView.FindViewById<LinearLayout>(Resource.Id.SlideMenuItemsContainer).RemoveAllViews();
            InitSlidingMenu();


            Toast.MakeText(Activity,
                "Developer mode was turned " + (DeveloperOptions.DEVELOPER_MODE ? "on" : "off"), ToastLength.Short).Show();

        }

        /// <summary>
        /// Opens the form for the tapped button. While AppIsLockedDueToMinWebViewVersion is set it
        /// re-runs the version check instead. It also returns early when the sender is not a View
        /// or while ViewIsOpening is set, so a tap during an opening is ignored.
        /// </summary>
        private void OnClickPluginButton(object sender, EventArgs e)
        {
            if (AppFenrolix.AppIsLockedDueToMinWebViewVersion)
            {
                CheckWebViewVersion();
                return;
            }
            var view = sender as View;
            if (view == null)
                return;

            if (AppFenrolix.ViewIsOpening)
                return;

            DisableAndEnableOpeningView();

            // An unknown button id falls through to the default, so it still opens the Flight
            // form.
            var mode = FormMode.Flight;
            switch (view.Id)
            {
                case Resource.Id.btn_profit:
                    mode = FormMode.Flight;
                    break;
                case Resource.Id.btn_ttb:
                    mode = FormMode.Hotel;
                    break;
                case Resource.Id.btn_cfd:
                    mode = FormMode.Car;
                    break;
                case Resource.Id.btn_dtf:
                    mode = FormMode.Cruise;
                    break;
                case Resource.Id.btn_ussd:
                    mode = FormMode.Package;
                    break;
                default:
                    Log.Debug(Tag, $"View {view.Id} is clicked");
                    break;
            }
            // Starts a timer that calls LoadingCallback at once (due time 0) and then every
            // LoadingCallbackInterval milliseconds. The new Timer is assigned over whatever
            // LoadingTimer held.
            LoadingTimer = new Timer(LoadingCallback, null, 0, LoadingCallbackInterval);

            ViewModel?.OpenForm(mode);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            // Built once per created view; OnClickHomeContainer rebuilds it when developer mode
            // changes.
            InitSlidingMenu();
            return view;
        }

        /// <summary>
        /// Removes exactly the seven handlers that OnResume adds, so each handler is attached at
        /// most once per resume cycle.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            UnsetClickEventHandler(Resource.Id.home_container, OnClickHomeContainer);
            UnsetClickEventHandler(Resource.Id.btn_profit, OnClickPluginButton);
            UnsetClickEventHandler(Resource.Id.btn_ttb, OnClickPluginButton);
            UnsetClickEventHandler(Resource.Id.btn_cfd, OnClickPluginButton);
            UnsetClickEventHandler(Resource.Id.btn_dtf, OnClickPluginButton);
            UnsetClickEventHandler(Resource.Id.btn_ussd, OnClickPluginButton);
            UnsetClickEventHandler(Resource.Id.iv_app_logo, OpenDialog);
        }
        

        public override void OnResume()
        {
            base.OnResume();
            SetClickEventHandler(Resource.Id.home_container, OnClickHomeContainer);
            SetClickEventHandler(Resource.Id.btn_profit, OnClickPluginButton);
            SetClickEventHandler(Resource.Id.btn_ttb, OnClickPluginButton);
            SetClickEventHandler(Resource.Id.btn_cfd, OnClickPluginButton);
            SetClickEventHandler(Resource.Id.btn_dtf, OnClickPluginButton);
            SetClickEventHandler(Resource.Id.btn_ussd, OnClickPluginButton);
            SetClickEventHandler(Resource.Id.iv_app_logo, OpenDialog);
            // Runs on every resume, and also on a plugin tap while the app is locked.
            CheckWebViewVersion();
        }
    }
}

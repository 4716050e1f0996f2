/*
 * Shows the view model's link in an embedded web view, with a back button that hands off to the
 * activity's back handling. The web view and back button are looked up once when the view is
 * created, and the page is loaded at that point. The back handler is attached on resume and
 * detached on pause, and the web view is disposed when the view is destroyed.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Fenrolix.Droid.Controls;
using Fenrolix.ViewModels.Link;
using Fenrolix.ViewModels.Start;
using View = Android.Views.View;

namespace Fenrolix.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, isParentFragment: true)]
    public class LinkFragment : BaseFragment<LinkViewModel>
    {
        private ImageButton _btnBack;
        private SafeWebView _wvLink;

        protected override int FragmentId
        {
            get { return Resource.Layout.fragment_link; }
        }

        /// <summary>
        /// base.OnCreateView must run first, because the lookups below search the view it returns.
        /// </summary>
        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _wvLink = view.FindViewById<SafeWebView>(Resource.Id.wv_link);
            _btnBack = view.FindViewById<ImageButton>(Resource.Id.btn_back);
            InitWebView();
            var ivAppLogo = view.FindViewById<ImageView>(Resource.Id.iv_app_logo);
            if (ivAppLogo != null)
            {
                // This handler is added once per created view and is never removed.
                ivAppLogo.Click += OpenDialog;
            }

            return view;
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            OrientationChanged(newConfig.Orientation);
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnPause()
        {
            base.OnPause();
            if (_wvLink == null) return;
            UnsetBtnBackEvents();
        }

        public override void OnDestroyView()
        {
            // The web view is created in OnCreateView, so it is disposed with the view.
            _wvLink?.Dispose();
            base.OnDestroyView();
        }

        public override void OnResume()
        {
            base.OnResume();
            SetBtnBackEvents();
        }

        private void SetBtnBackEvents()
        {
            if (_btnBack == null) return;
            _btnBack.Click += BtnBackOnClick;
        }

        private void BtnBackOnClick(object sender, EventArgs eventArgs)
        {
            // Hands off to the activity, so this button acts like the system back key.
            Activity.OnBackPressed();
        }

        private void UnsetBtnBackEvents()
        {
            if (_btnBack == null) return;
            _btnBack.Click -= BtnBackOnClick;
        }

        /// <summary>
        /// Setting a plain WebViewClient makes link navigation stay inside this web view instead of
        /// handing it to another app. The page loads immediately, so ViewModel and the wv_link view
        /// must both exist by the time OnCreateView runs.
        /// </summary>
        private void InitWebView()
        {
            var webViewClient = new WebViewClient();
            _wvLink.SetWebViewClient(webViewClient);
            _wvLink.LoadUrl(ViewModel.Link);
        }
    }
}

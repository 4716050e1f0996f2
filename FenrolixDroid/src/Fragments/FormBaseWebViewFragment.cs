/*
 * Hosts one or two side-by-side WebView panels that show search result sites for the current form,
 * on top of the FormBaseFragment form screen. Opening a site with OpenLeftSite or OpenRightSite
 * reuses a matching WebView from the shared WebViewStore when one exists for the current form
 * hash, moving it between the two panel containers as needed. Otherwise CreateWebView builds a new
 * one and PrepareRequest starts that site's search in the background. The two full-screen flags,
 * the two shown site ids and _webViewsOnScreen are the shared state that swipes, header buttons
 * and the site drop-downs read to decide which panel changes and how
 * ChangeSizeAndVisibilityOfContainers lays the panels out. The panel views are looked up in
 * InitControls, so the other members rely on it having run, and the click and swipe handlers do
 * nothing until OpenWebViews has shown the panels.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Print;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Enums;
using Fenrolix.Droid.Helpers;
using Fenrolix.Helpers;
using Fenrolix.Models.Response;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Base;
using Fenrolix.ViewModels.Form;
using ResultSite = Fenrolix.Models.Response.ResultSite;

#endregion

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormBaseWebViewFragment : FormBaseFragment
    {
        /// <summary>
        /// Set while the left or right full-screen toggle is running, so the other button's delayed
        /// handler backs off; both are also reported to the base class through ClickedWebTwoButton.
        /// </summary>
        private bool _clickedLeftWebTwoButton;
        private bool _clickedRightWebTwoButton;
        /// <summary>
        /// ResultSite of the page currently shown in each panel; the back, reload and print buttons
        /// find that panel's WebView in the store by comparing against these with ==.
        /// </summary>
        private ResultSite _currentLeftResultSiteModel;
        private ResultSite _currentRightResultSiteModel;
        /// <summary>
        /// Print service looked up in InitControls and used by both print buttons.
        /// </summary>
        private PrintManager _printMgr;
        private LinearLayout _leftContainer;
        private ImageView _leftDropDownButton;
        private LinearLayout _leftProgressBar;
        /// <summary>
        /// Id of the recent site shown in the left panel; HideWebViews and ClearMemory keep the
        /// WebView with this id, and the site lists mark it visited.
        /// </summary>
        private int _leftSiteId;
        private bool _leftSitesDropDownIsVisible;
        private RecyclerView _leftSitesRecyclerView;
        private ImageView _leftWebReloadButton;
        private TextView _leftWebTitle;
        private ImageView _leftWebTwoButton;
        private LinearLayout _leftWebViewContainer;
        /// <summary>
        /// Starts true, so the first layout shows only the left panel at full width until a toggle
        /// or OpenWebViews changes it.
        /// </summary>
        private bool _leftContainerIsFullScreen = true;
        private LinearLayout _rightContainer;
        private bool _rightContainerIsFullScreen;
        private ImageView _rightDropDownButton;
        private LinearLayout _rightProgressBar;
        /// <summary>
        /// Id of the recent site shown in the right panel; 0 means no second browser is open, which
        /// TwoBrowsersOpened relies on.
        /// </summary>
        private int _rightSiteId;
        private bool _rightSitesDropDownIsVisible;
        private RecyclerView _rightSitesRecyclerView;
        private ImageView _rightWebReloadButton;
        private TextView _rightWebTitle;
        private ImageView _rightWebTwoButton;
        private LinearLayout _rightWebViewContainer;
        /// <summary>
        /// Guard for every click and swipe handler: set by ShowWebViews and cleared by
        /// HideWebViews, so the buttons do nothing while the form is on screen.
        /// </summary>
        private bool _webViewsOnScreen;
        private ImageView _leftWebPrintButton;
        private ImageView _rightWebPrintButton;

        /// <summary>
        /// Removes every SafeWebView from both panel containers and disposes it; the base class or
        /// view model calls this through the ClearWebViews hook wired in OnResume.
        /// </summary>
        protected void ClearWebView()
        {
            ClearWebViewsContainer(true);
        }

        /// <summary>
        /// Walks each container's children from the last index down so that removing a child never
        /// shifts a child still to be visited. Only SafeWebView children are taken out; other views
        /// stay. Returns at once before InitControls has set the containers.
        /// </summary>
        private void ClearWebViewsContainer(bool dispose = false)
        {
            if (_leftWebViewContainer == null)
                return;
            foreach (var container in new[] { _leftWebViewContainer, _rightWebViewContainer })
            for (var i = container.ChildCount - 1; i >= 0; i--)
            {
                if (!(container.GetChildAt(i) is SafeWebView webView))
                    continue;

                ViewHelper.VisibilityGone(webView);
                container.RemoveView(webView);
                // Only ClearWebView asks for disposal; without it the removed views can still be
                // reused.
                if (dispose)
                    webView.Dispose();
            }
        }

        /// <summary>
        /// Closes the calendar and persistent-query overlays and makes the fragment touchable
        /// before showing a panel container. The left container is shown only when left is full
        /// screen and right is not; in every other case the right container is made visible here,
        /// and the left one's visibility comes from ChangeSizeAndVisibilityOfContainers.
        /// </summary>
        private void ShowWebViews()
        {
            DismissContainerCalendar();
            DismissContainerPersistentQuery();
            ChangeTouchable(true);
            if (_leftContainerIsFullScreen && !_rightContainerIsFullScreen)
            {
                SetViewPropertyVisibility(Resource.Id.left_container, ViewStates.Visible);
            }
            else
            {
                SetViewPropertyVisibility(Resource.Id.right_container, ViewStates.Visible);
            }
            _webViewsOnScreen = true;
        }

        /// <summary>
        /// Runs the stored search for the recent site off the UI thread. A new
        /// CancellationTokenSource is given to the view model before each search, so this request
        /// gets its own token.
        /// </summary>
        private void PrepareRequest(int id)
        {
            Task.Run(async () =>
            {
                var searchData = RecentSitesStore.SearchSite(id).SearchRequestData;
                ViewModel.SetTokenSource(new CancellationTokenSource());
                await ViewModel.SearchData(searchData);
            });
        }

        /// <summary>
        /// Builds a SafeWebView for one result site, attaches it to the given panel container at
        /// full size, starts the load and returns the store item for it. The caller adds the item
        /// to WebViewStore and sets AddedToLeft.
        /// </summary>
        private WebViewStoreItem CreateWebView(ResultSite resultSiteModel, int id, IViewManager container, bool isLeft)
        {
            var webView = new SafeWebView(Activity);
            // JavaScript, DOM storage and database are on because pages and the injected script
            // need them; cache is off so each new view loads fresh content.
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            webView.Settings.DatabaseEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            webView.Settings.SetSupportMultipleWindows(false);
            webView.Settings.CacheMode = CacheModes.NoCache;
            webView.Settings.SetAppCacheEnabled(false);
            var fenrolixWebClient = new FenrolixWebClient(resultSiteModel);
            // The client's Mode tells it which panel it belongs to, and its PageFinished hides
            // only that panel's progress bar.
            if (isLeft)
            {
                fenrolixWebClient.Mode = ModeLeft;
                fenrolixWebClient.PageFinished += _ => { SwitchLeftWebViewLoading(false); };
            }
            else
            {
                fenrolixWebClient.Mode = ModeRight;
                fenrolixWebClient.PageFinished += _ => { SwitchRightWebViewLoading(false); };
            }
            fenrolixWebClient.Busy += SwitchWebLoadingIcon;
            webView.SetWebViewClient(fenrolixWebClient);
            // The bridge gets weak references, so it does not itself keep the WebView or the
            // client alive after they leave the store.
            var androidJavascriptInterface = new AndroidJavascriptInterface(new WeakReference<WebView>(webView), new WeakReference<FenrolixWebClient>(fenrolixWebClient));
            webView.AddJavascriptInterface(androidJavascriptInterface, "AndroidJavascriptInterface");
            webView.ResumeTimers();
            container.AddView(webView, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            // A result with ReplacedContent is shown as inline HTML; otherwise the formatted URL
            // is loaded.
            if (string.IsNullOrEmpty(resultSiteModel.ReplacedContent))
            {
                var url = Utils.FormatUrl(resultSiteModel);

                // The loading icon is switched on only when a script will run on the page and the
                // URL is not one of the two blank pages; blank pages load without the icon.
                if (!resultSiteModel.DontRunScript && !string.IsNullOrEmpty(resultSiteModel.Script) && !resultSiteModel.Url.Equals("https://api.fenrolix.example/blank.html") && !resultSiteModel.Url.Equals("file:///android_asset/blank.html"))
                    SwitchWebLoadingIcon(true, isLeft ? ModeLeft : ModeRight);

                webView.LoadUrl(url);
            }
            else
            {
                webView.LoadData(resultSiteModel.ReplacedContent, "text/html", "UTF-8");
            }
            // The site id is kept as the view's Tag; ClearMemory reads it to avoid evicting a view
            // that is on screen.
            webView.Tag = id;

            return new WebViewStoreItem { Id = id, ResultSiteModel = resultSiteModel, FormHash = ViewModel.CurrentFormHash, WebView = webView };
        }

        /// <summary>
        /// Recent sites of the current form hash and form mode, sorted by Title. This ordering
        /// defines the indexes used for swipe navigation. Returns null when the store returns null.
        /// </summary>
        private List<Fenrolix.Models.Search.SearchSite> SearchSites()
        {
            var searchSites = Fenrolix.Services.DataStore.RecentSitesStore.SearchSiteListByFormHash(ViewModel.CurrentFormHash, ViewModel.FormModeId);
            return searchSites?.OrderBy(i => { return i.Title; })?.ToList();
        }

        /// <summary>
        /// Wraps an index that has gone one step past either end of the site list. With 4 sites, -2
        /// becomes 2 and 5 becomes 1. It wraps only once, so -5 gives -1, which SiteIdByIndex then
        /// treats as "last".
        /// </summary>
        private int OffsetIndex(int offsetIndex)
        {
            if (offsetIndex < 0)
            {
                return SearchSites().Count + offsetIndex;
            }
            if (offsetIndex > SearchSites().Count - 1)
            {
                return offsetIndex - SearchSites().Count;
            }
            return offsetIndex;
        }

        /// <summary>
        /// Id of the last site in title order, or -1 when there are no sites.
        /// </summary>
        private int LastSiteId()
        {
            var searchSites = SearchSites();
            if (searchSites == null || searchSites.Count <= 0)
                return -1;

            var lastIndex = searchSites.Count - 1;
            return searchSites[lastIndex].Id;
        }

        /// <summary>
        /// Id of the first site in title order, or -1 when there are no sites.
        /// </summary>
        private int FirstSiteId()
        {
            var searchSites = SearchSites();
            if (searchSites == null || searchSites.Count <= 0)
                return -1;

            return searchSites[0].Id;
        }

        /// <summary>
        /// Unlike the title-ordered helpers, this sorts by Id and returns the lowest Id, or -1 when
        /// the list is null or empty.
        /// </summary>
        private int FirstOpenedSiteId()
        {
            var searchSearchSites = Fenrolix.Services.DataStore.RecentSitesStore.SearchSiteListByFormHash(ViewModel.CurrentFormHash, ViewModel.FormModeId)?.OrderBy(i => { return i.Id; })?.ToList();
            if (searchSearchSites == null || searchSearchSites.Count < 1)
                return -1;
            return searchSearchSites[0].Id;
        }

        /// <summary>
        /// Second-lowest Id, or -1 when fewer than two sites exist.
        /// </summary>
        private int SecondOpenedSiteId()
        {
            var searchSearchSites = Fenrolix.Services.DataStore.RecentSitesStore.SearchSiteListByFormHash(ViewModel.CurrentFormHash, ViewModel.FormModeId)?.OrderBy(i => { return i.Id; })?.ToList();
            if (searchSearchSites == null || searchSearchSites.Count < 2)
                return -1;
            return searchSearchSites[1].Id;
        }

        /// <summary>
        /// Turns a title-order index into a site id. Past the end it wraps to the first site, and
        /// below zero to the last. With 3 sites, index 3 gives the first id and index -1 gives the
        /// last. Returns -1 only when there are no sites.
        /// </summary>
        private int SiteIdByIndex(int index)
        {
            var searchSites = SearchSites();
            if (searchSites == null || searchSites.Count <= 0)
                return -1;

            var lastIndex = searchSites.Count - 1;
            if (index > lastIndex)
                return FirstSiteId();

            if (index < 0)
                return LastSiteId();

            if (searchSites.ElementAtOrDefault(index) != null)
                return searchSites[index].Id;

            return -1;
        }

        /// <summary>
        /// Title-order index of the site in whichever panel is full screen: the right one if right
        /// is full screen, else the left one. Returns 0 when no search is recorded for this form
        /// mode or only one site exists, and -1 when there are none. FindIndex gives -1 if the
        /// shown id is not in the list; the caller then lands on index 0 for +1 and wraps to the
        /// last site for -1.
        /// </summary>
        private int IndexOfCurrentFullScreenSite()
        {
            var index = 0;
            var searchSites = SearchSites();

            if (searchSites == null || searchSites.Count <= 0)
                return -1;

            if (!BaseStartSettingsStore.WasSearch.ContainsKey(ViewModel.FormModeId))
                return index;

            if (searchSites.Count <= 1)
                return index;

            index = _rightContainerIsFullScreen
                        ? searchSites.FindIndex(s => s.Id.Equals(_rightSiteId))
                        : searchSites.FindIndex(s => s.Id.Equals(_leftSiteId));
            return index;
        }

        /// <summary>
        /// Same as IndexOfCurrentFullScreenSite, but the panel is picked by which side the swipe
        /// started on rather than by full-screen state.
        /// </summary>
        private int IndexOfCurrentSite(bool startedOnLeftSide)
        {
            var index = 0;
            var searchSites = SearchSites();

            if (searchSites == null || searchSites.Count <= 0)
                return -1;

            if (!BaseStartSettingsStore.WasSearch.ContainsKey(ViewModel.FormModeId))
                return index;

            if (searchSites.Count <= 1)
                return index;

            index = startedOnLeftSide
                        ? searchSites.FindIndex(s => s.Id.Equals(_leftSiteId))
                        : searchSites.FindIndex(s => s.Id.Equals(_rightSiteId));
            return index;
        }

        /// <summary>
        /// Moves one panel to the previous (offset -1) or next (+1) site in title order. In
        /// full-screen mode the full-screen panel changes; in split mode the panel the swipe
        /// started on changes.
        /// </summary>
        private void OpenNextPreviousWebView(int offset, bool startedOnLeftSide)
        {
            if (!_webViewsOnScreen)
                return;

            var fullScreenMode = _rightContainerIsFullScreen || _leftContainerIsFullScreen;

            // Example with 4 sites and the left panel at index 3: offset +1 asks SiteIdByIndex(4),
            // which wraps to the first site's id.
            var currentValue = fullScreenMode ? IndexOfCurrentFullScreenSite() : IndexOfCurrentSite(startedOnLeftSide);
            var newValue = SiteIdByIndex(currentValue + offset);

            var countOffset = false;
            // In split mode the other panel must not show the same site. Example: if that first
            // site is already on the right, offset becomes 2, index 3+2=5, OffsetIndex(5)=1, so
            // the second site opens instead.
            if (!fullScreenMode)
            {
                if (startedOnLeftSide)
                {
                    if (newValue.Equals(_rightSiteId))
                        countOffset = true;
                }
                else
                {
                    if (newValue.Equals(_leftSiteId))
                        countOffset = true;
                }
            }

            if (countOffset)
            {
                if (offset < 0)
                    offset -= 1;
                else
                    offset += 1;
                var newIndex = currentValue + offset;
                var offsetIndex = OffsetIndex(newIndex);
                newValue = SiteIdByIndex(offsetIndex);
            }

            // -1 means no site was found, so nothing changes.
            if (newValue <= -1)
                return;

            // The view model is pointed at the chosen site before it opens, so later searches and
            // navigation use this single id.
            ViewModel.FormIdSettingsSite = newValue;
            ViewModel.SearchSiteIds = new List<int> { newValue };
            ViewModel.OverrideNavigationSearchSiteIds(new List<int> { newValue });

            // Opening touches views and awaits, so it is posted to the UI thread.
            if (fullScreenMode)
            {
                if (_rightContainerIsFullScreen)
                {
                    Activity.RunOnUiThread(async () => await OpenRightSite(newValue));
                }
                else
                {
                    Activity.RunOnUiThread(async () => await OpenLeftSite(newValue));
                }
            }
            else
            {
                if (startedOnLeftSide)
                {
                    Activity.RunOnUiThread(async () => await OpenLeftSite(newValue));
                }
                else
                {
                    Activity.RunOnUiThread(async () => await OpenRightSite(newValue));
                }
            }
        }

        /// <summary>
        /// Handles the activity's swipe event. A left-to-right swipe goes to the previous site and
        /// a right-to-left swipe to the next; the side where the swipe started only matters in
        /// split mode.
        /// </summary>
        private void MainActivityOnOnSwipe(object sender, LayoutTouchEventArgs args)
        {
            var startedOnLeftSide = (args.SwipeDirection == SwipeDirection.LeftToRightStartedOnLeftSide || args.SwipeDirection == SwipeDirection.RightToLeftStartedOnLeftSide);
            switch (args.SwipeDirection)
            {
                case SwipeDirection.LeftToRightStartedOnLeftSide:
                case SwipeDirection.LeftToRightStartedOnRightSide:
                    OpenNextPreviousWebView(-1, startedOnLeftSide);
                    break;
                case SwipeDirection.RightToLeftStartedOnLeftSide:
                case SwipeDirection.RightToLeftStartedOnRightSide:
                    OpenNextPreviousWebView(1, startedOnLeftSide);
                    break;
            }
        }

        /// <summary>
        /// Sizes both panels from the screen width in pixels and shows or hides them. The outer
        /// containers and the inner panel views get the same widths. Example with width 1080: left
        /// full screen gives left 1080 and right 540 (the right panel is then hidden); split gives
        /// 540 each, and the right panel view is shifted by the divider width plus 540.
        /// </summary>
        private void ChangeSizeAndVisibilityOfContainers()
        {
            var width = GetWidth();
            var leftContainerParams = (LinearLayout.LayoutParams)_leftContainer.LayoutParameters;
            var rightContainerParams = (LinearLayout.LayoutParams)_rightContainer.LayoutParameters;

            var rightContainerView = InflatedView.FindViewById<LinearLayout>(Resource.Id.right_webview_panel);
            var rightContainerParamsView = (FrameLayout.LayoutParams)rightContainerView.LayoutParameters;
            var leftContainerView = InflatedView.FindViewById<LinearLayout>(Resource.Id.left_webview_panel);
            var leftContainerParamsView = (FrameLayout.LayoutParams)leftContainerView.LayoutParameters;

            if (_leftContainerIsFullScreen)
            {
                leftContainerParams.Width = width;
                leftContainerParamsView.Width = width;
                rightContainerParams.Width = width / 2;
                rightContainerParamsView.Width = width / 2;
            }
            else if (!_rightContainerIsFullScreen)
            {
                leftContainerParams.Width = width / 2;
                leftContainerParamsView.Width = width / 2;
                rightContainerParams.Width = width / 2;
                rightContainerParamsView.Width = width / 2;
            }

            if (_rightContainerIsFullScreen)
            {
                leftContainerParams.Width = width / 2;
                leftContainerParamsView.Width = width / 2;
                rightContainerParams.Width = width;
                rightContainerParamsView.Width = width;
            }
            else if (!_leftContainerIsFullScreen)
            {
                leftContainerParams.Width = width / 2;
                leftContainerParamsView.Width = width / 2;
                rightContainerParams.Width = width / 2;
                rightContainerParamsView.Width = width / 2;
            }

            // When split, the right container keeps a divider-wide gap, and its inner panel view,
            // laid out in a FrameLayout, is also moved past the left half.
            if (_rightContainerIsFullScreen)
            {
                rightContainerParams.LeftMargin = 0;
                rightContainerParamsView.LeftMargin = 0;
            }
            else
            {
                var leftMargin = (int)Activity.Resources.GetDimension(Resource.Dimension.two_window_divider_width);
                rightContainerParams.LeftMargin = leftMargin;
                rightContainerParamsView.LeftMargin = leftMargin + (width / 2);
            }

            // Top margins are cleared only in two-window mode.
            if (App.TwoWindowMode)
            {
                leftContainerParams.TopMargin = 0;
                rightContainerParams.TopMargin = 0;
            }

            // Writing the parameters back is what makes Android apply the new sizes.
            _leftContainer.LayoutParameters = leftContainerParams;
            leftContainerView.LayoutParameters = leftContainerParamsView;
            _rightContainer.LayoutParameters = rightContainerParams;
            rightContainerView.LayoutParameters = rightContainerParamsView;

            // A panel is hidden only while the other one is full screen.
            ViewHelper.SetViewProperty(_rightContainer, nameof(View.Visibility), _leftContainerIsFullScreen ? ViewStates.Gone : ViewStates.Visible);
            ViewHelper.SetViewProperty(_leftContainer, nameof(View.Visibility), _rightContainerIsFullScreen ? ViewStates.Gone : ViewStates.Visible);
        }

        /// <summary>
        /// Full screen can only be toggled when the current form has more than one recent site; a
        /// null list gives a null count, and null &gt; 1 is false.
        /// </summary>
        private bool FullScreenEnabled()
        {
            var siteModeCount = Fenrolix.Services.DataStore.RecentSitesStore.SearchSiteListByFormHash(ViewModel?.CurrentFormHash ?? 0, ViewModel?.FormModeId ?? 0)?.Count;
            return siteModeCount > 1;
        }

        /// <summary>
        /// Sets the width, right margin and icon of each panel's full-screen button, and the
        /// drop-down button's margin, from that panel's full-screen flag. The left icon while full
        /// screen depends on whether a second site exists.
        /// </summary>
        private void SwitchFullScreenButtonsSrc()
        {
            var leftWebTwoButtonParams = (RelativeLayout.LayoutParams)_leftWebTwoButton.LayoutParameters;
            var leftDropDownButtonParams = (RelativeLayout.LayoutParams)_leftDropDownButton.LayoutParameters;

            if (_leftContainerIsFullScreen)
            {
                var rightMargin = (int)Activity.Resources.GetDimension(Resource.Dimension.left_right_head_one_side_fullscreen_rightmargin);
                leftWebTwoButtonParams.Width = (int)Activity.Resources.GetDimension(Resource.Dimension.left_right_head_one_side_fullscreen_width);
                leftWebTwoButtonParams.RightMargin = rightMargin;
                leftDropDownButtonParams.RightMargin = rightMargin;
                var leftWebTowButtonDrawable = FullScreenEnabled() ? Activity.GetDrawable(Resource.Drawable.ab_left_both) : Activity.GetDrawable(Resource.Drawable.ab_right_fullscreen);
                _leftWebTwoButton.SetImageDrawable(leftWebTowButtonDrawable);
            }
            else
            {
                var rightMargin = (int)Activity.Resources.GetDimension(Resource.Dimension.left_right_head_one_side_rightmargin);
                leftWebTwoButtonParams.Width = (int)Activity.Resources.GetDimension(Resource.Dimension.left_right_head_both_side_width);
                leftWebTwoButtonParams.RightMargin = rightMargin;
                leftDropDownButtonParams.RightMargin = rightMargin;
                _leftWebTwoButton.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.ab_left_fullscreen_red));
            }

            _leftWebTwoButton.LayoutParameters = leftWebTwoButtonParams;
            _leftDropDownButton.LayoutParameters = leftDropDownButtonParams;

            var rightWebTwoButtonParams = (RelativeLayout.LayoutParams)_rightWebTwoButton.LayoutParameters;
            var rightDropDownButtonParams = (RelativeLayout.LayoutParams)_rightDropDownButton.LayoutParameters;

            if (_rightContainerIsFullScreen)
            {
                var rightMargin = (int)Activity.Resources.GetDimension(Resource.Dimension.left_right_head_one_side_fullscreen_rightmargin);
                rightWebTwoButtonParams.Width = (int)Activity.Resources.GetDimension(Resource.Dimension.left_right_head_one_side_fullscreen_width);
                rightWebTwoButtonParams.RightMargin = rightMargin;
                rightDropDownButtonParams.RightMargin = rightMargin;
                _rightWebTwoButton.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.ab_left_both));
            }
            else
            {
                var rightMargin = (int)Activity.Resources.GetDimension(Resource.Dimension.left_right_head_one_side_rightmargin);
                rightWebTwoButtonParams.Width = (int)Activity.Resources.GetDimension(Resource.Dimension.left_right_head_both_side_width);
                rightWebTwoButtonParams.RightMargin = rightMargin;
                rightDropDownButtonParams.RightMargin = rightMargin;
                _rightWebTwoButton.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.ab_left_fullscreen_red));
            }

            _rightWebTwoButton.LayoutParameters = rightWebTwoButtonParams;
            _rightDropDownButton.LayoutParameters = rightDropDownButtonParams;
        }

        /// <summary>
        /// Toggles the left panel between full screen and split, then relayouts and opens on the
        /// right the lowest-Id site that is not on the left. FullScreenEnabled has already ensured
        /// there are at least two sites, so the list is not null here. The two invalidations let
        /// both WebViews redraw at their new sizes.
        /// </summary>
        private async Task ClickLeftWebTwoButtonTask(object sender, System.EventArgs e)
        {
            if (!FullScreenEnabled())
                return;

            _leftContainerIsFullScreen = !_leftContainerIsFullScreen;
            ChangeSizeAndVisibilityOfContainers();
            ChangeSitesDropDownButtonVisibility();
            SwitchFullScreenButtonsSrc();

            var newSite = Fenrolix.Services.DataStore.RecentSitesStore.SearchSiteListByFormHash(ViewModel.CurrentFormHash, ViewModel.FormModeId).OrderBy(s => { return s.Id; }).ToList().FirstOrDefault(s => { return s.Id != _leftSiteId; });
            if (newSite != null)
            {
                await OpenRightSite(newSite.Id);
                ViewHelper.InvalidateChildWebViewDelayed(_leftWebViewContainer);
                ViewHelper.InvalidateChildWebViewDelayed(_rightWebViewContainer);
            }
        }

        /// <summary>
        /// Lowers the WebView limit when the system reports low memory. When the store holds more
        /// views than the limit, it evicts one: the first whose Tag matches neither shown site id.
        /// If both shown sites fill the store, nothing is evicted.
        /// </summary>
        private void ClearMemory(IViewManager container)
        {
            if (AndroidUtils.AvailableMemory().LowMemory)
            {
                AppFenrolix.DecreaseMaxWebViews();
            }

            if (WebViewStore.WebViews.Count <= AppFenrolix.MaxWebViews)
                return;

            var webViewStore = WebViewStore.WebViews.FirstOrDefault(s => ((int)s.WebView.Tag != _leftSiteId && (int)s.WebView.Tag != _rightSiteId));
            if (webViewStore == null)
                return;

            WebViewStore.RemoveWebViewStoreItem(webViewStore, container);
        }

        /// <summary>
        /// Pauses and hides every stored WebView except the one being opened and the one the other
        /// panel is showing. Opening on the left keeps the right panel's view (the one with
        /// AddedToLeft false), and the reverse holds for the right. Disposed or null entries are
        /// dropped from the store on the way; the backward loop keeps removal from skipping items.
        /// </summary>
        private void HideWebViews(int id, bool toLeft)
        {
            for (var i = WebViewStore.WebViews.Count - 1; i >= 0; i--)
            {
                if (WebViewStore.WebViews[i].WebView == null || WebViewStore.WebViews[i].WebView.Disposed)
                {
                    WebViewStore.WebViews.Remove(WebViewStore.WebViews[i]);
                    continue;
                }
                if (WebViewStore.WebViews[i].FormHash == ViewModel.CurrentFormHash && WebViewStore.WebViews[i].Id == id)
                    continue;

                if (WebViewStore.WebViews[i].Id.Equals(_rightSiteId) && !WebViewStore.WebViews[i].AddedToLeft && toLeft)
                    continue;

                if (WebViewStore.WebViews[i].Id.Equals(_leftSiteId) && WebViewStore.WebViews[i].AddedToLeft && !toLeft)
                    continue;

                ViewHelper.VisibilityGone(WebViewStore.WebViews[i].WebView);
                WebViewStore.WebViews[i].WebView.Pause();
            }
        }

        /// <summary>
        /// Shows a site in the left panel. The title is first set from the recent site, then
        /// replaced by the result site's title once known.
        /// </summary>
        private async Task OpenLeftSite(int id)
        {
            _leftSiteId = id;
            ResultSite searchResult = null;
            var recentSite = RecentSitesStore.SearchSite(id);
            _leftWebTitle.Text = recentSite.Title;
            var webViewPresent = false;

            ClearMemory(_leftWebViewContainer);
            HideWebViews(id, true);

            // Reuses any stored view for this id from the current form. A view still parented in
            // the right container is removed from it first; it then has no window token, so it is
            // re-added under the left container.
            for (var i = WebViewStore.WebViews.Count - 1; i >= 0; i--)
            {
                if (WebViewStore.WebViews[i].WebView == null || WebViewStore.WebViews[i].WebView.Disposed || WebViewStore.WebViews[i].FormHash != ViewModel.CurrentFormHash || WebViewStore.WebViews[i].Id != id)
                    continue;

                ViewHelper.VisibilityVisible(WebViewStore.WebViews[i].WebView);
                WebViewStore.WebViews[i].WebView.Resume();
                if (WebViewStore.WebViews[i].WebView.Parent != null && !WebViewStore.WebViews[i].AddedToLeft)
                {
                    _rightWebViewContainer.RemoveView(WebViewStore.WebViews[i].WebView);
                }
                if (WebViewStore.WebViews[i].WebView.WindowToken == null)
                {
                    (WebViewStore.WebViews[i].WebView.Parent as LinearLayout)?.RemoveView(WebViewStore.WebViews[i].WebView);
                    _leftWebViewContainer.AddView(WebViewStore.WebViews[i].WebView);
                }
                searchResult = WebViewStore.WebViews[i].ResultSiteModel;
                WebViewStore.WebViews[i].AddedToLeft = true;
                WebViewStore.WebViews[i].WebView.Tag = id;
                webViewPresent = true;
            }

            // No cached view: fetch the ResultSite and build a new view. If the fetch returns null
            // the method stops, leaving the recent-site title and no new view.
            if (!webViewPresent)
            {
                searchResult = await ViewModel.GetResultSiteById(recentSite.IdSettingsSite);

                if (searchResult == null)
                    return;
                _leftWebTitle.Text = searchResult.Title;
                var webViewStoreItem = CreateWebView(searchResult, id, _leftWebViewContainer, true);
                webViewStoreItem.AddedToLeft = true;

                WebViewStore.WebViews.Add(webViewStoreItem);
                // Each new view raises the limit unless memory is low, so the cache grows with use
                // and ClearMemory shrinks it under pressure.
                if (!AndroidUtils.AvailableMemory().LowMemory)
                    AppFenrolix.EncreaseMaxWebViews();
                PrepareRequest(id);
            }

            if (searchResult != null)
            {
                _currentLeftResultSiteModel = searchResult;
                _leftWebTitle.Text = searchResult.Title;
            }
        }

        /// <summary>
        /// Right-panel counterpart of OpenLeftSite. Here a reused view is taken out of the left
        /// container when AddedToLeft is set, and AddedToLeft ends false.
        /// </summary>
        private async Task OpenRightSite(int id)
        {
            _rightSiteId = id;
            ResultSite searchResult = null;
            var recentSite = RecentSitesStore.SearchSite(id);
            _rightWebTitle.Text = recentSite.Title;
            var webViewPresent = false;

            ClearMemory(_rightWebViewContainer);
            HideWebViews(id, false);

            for (var i = WebViewStore.WebViews.Count - 1; i >= 0; i--)
            {
                if (WebViewStore.WebViews[i].WebView == null || WebViewStore.WebViews[i].WebView.Disposed || WebViewStore.WebViews[i].FormHash != ViewModel.CurrentFormHash || WebViewStore.WebViews[i].Id != id)
                    continue;

                ViewHelper.VisibilityVisible(WebViewStore.WebViews[i].WebView);
                WebViewStore.WebViews[i].WebView.Resume();
                if (WebViewStore.WebViews[i].WebView.Parent != null && WebViewStore.WebViews[i].AddedToLeft)
                {
                    WebViewStore.WebViews[i].AddedToLeft = false;
                    _leftWebViewContainer.RemoveView(WebViewStore.WebViews[i].WebView);
                }
                if (WebViewStore.WebViews[i].WebView.WindowToken == null)
                {
                    (WebViewStore.WebViews[i].WebView.Parent as LinearLayout)?.RemoveView(WebViewStore.WebViews[i].WebView);
                    _rightWebViewContainer.AddView(WebViewStore.WebViews[i].WebView);
                }
                searchResult = WebViewStore.WebViews[i].ResultSiteModel;
                WebViewStore.WebViews[i].AddedToLeft = false;
                WebViewStore.WebViews[i].WebView.Tag = id;
                webViewPresent = true;
            }

            if (!webViewPresent)
            {
                searchResult = await ViewModel.GetResultSiteById(recentSite.IdSettingsSite);

                if (searchResult == null)
                    return;

                _rightWebTitle.Text = searchResult.Title;
                var webViewStoreItem = CreateWebView(searchResult, id, _rightWebViewContainer, false);
                webViewStoreItem.AddedToLeft = false;

                WebViewStore.WebViews.Add(webViewStoreItem);
                if (!AndroidUtils.AvailableMemory().LowMemory)
                    AppFenrolix.EncreaseMaxWebViews();
                PrepareRequest(id);
            }

            if (searchResult != null)
            {
                _currentRightResultSiteModel = searchResult;
                _rightWebTitle.Text = searchResult.Title;
            }
        }

        /// <summary>
        /// Display size in pixels, read at call time so it follows orientation changes.
        /// </summary>
        private int GetWidth()
        {
            return Activity.Resources.DisplayMetrics.WidthPixels;
        }

        private int GetHeight()
        {
            return Activity.Resources.DisplayMetrics.HeightPixels;
        }

        protected void SwitchLeftWebViewLoading(bool isLoading)
        {
            ViewHelper.Visibility(_leftProgressBar, isLoading ? ViewStates.Visible : ViewStates.Invisible);
        }

        protected void SwitchRightWebViewLoading(bool isLoading)
        {
            ViewHelper.Visibility(_rightProgressBar, isLoading ? ViewStates.Visible : ViewStates.Invisible);
        }

        /// <summary>
        /// Drop-down size: a third of the width in portrait and a quarter in landscape, and half
        /// the height. Example: 1080x1920 gives 360x960, and 1920x1080 gives 480x540.
        /// </summary>
        private int[] DropDownDimensions()
        {
            var width = GetWidth();
            var height = GetHeight();
            var multiplier = width < height ? 3 : 4;
            return new[] { width / multiplier, height / 2 };
        }

        /// <summary>
        /// Rebuilds the left site list. Sites shown in either panel are marked visited before a new
        /// adapter is set, so the list reflects the current panels.
        /// </summary>
        private void ResetLeftSitesRecycleView()
        {
            var list = RecentSitesStore.SearchSiteListByFormHash(ViewModel.CurrentFormHash, ViewModel.FormModeId);

            list.ForEach(s =>
            {
                if (_leftSiteId.Equals(s.Id) || _rightSiteId.Equals(s.Id))
                    s.IsVisited = true;
            });
            _leftSitesRecyclerView.SetAdapter(new ResultsRecyclerViewAdapter(Activity, list, OnLeftSearchSiteClicked, Resource.Layout.item_search_sites));
        }

        /// <summary>
        /// Picking a site already shown in either panel does nothing. Otherwise the drop-down,
        /// which is open at this point, is toggled closed and the site opens on the UI thread.
        /// </summary>
        private void OnLeftSearchSiteClicked(int id, bool isVisited, int formHash)
        {
            if (_leftSiteId.Equals(id) || _rightSiteId.Equals(id))
                return;
            SwitchVisibilityLeftSitesDropDown();
            Activity.RunOnUiThread(async () =>
            {
                await OpenLeftSite(id);
                ViewHelper.InvalidateChildWebViewDelayed(_leftWebViewContainer);
                ViewHelper.InvalidateChildWebViewDelayed(_rightWebViewContainer);
            });
        }

        private void ResetRightSitesRecycleView()
        {
            var list = RecentSitesStore.SearchSiteListByFormHash(ViewModel.CurrentFormHash, ViewModel.FormModeId);
            list.ForEach(s =>
            {
                if (_leftSiteId.Equals(s.Id) || _rightSiteId.Equals(s.Id))
                    s.IsVisited = true;
            });
            _rightSitesRecyclerView.SetAdapter(new ResultsRecyclerViewAdapter(Activity, list, OnRightSearchSiteClicked, Resource.Layout.item_search_sites));
        }

        /// <summary>
        /// Right-panel counterpart of OnLeftSearchSiteClicked, without the delayed redraws.
        /// </summary>
        private void OnRightSearchSiteClicked(int id, bool isVisited, int formHash)
        {
            if (_leftSiteId.Equals(id) || _rightSiteId.Equals(id))
                return;

            SwitchVisibilityRightSitesDropDown();
            Activity.RunOnUiThread(async () => { await OpenRightSite(id); });
        }

        /// <summary>
        /// A panel's drop-down button is hidden while that panel is full screen.
        /// </summary>
        private void ChangeSitesDropDownButtonVisibility()
        {
            ViewHelper.SetViewProperty(_leftDropDownButton, nameof(View.Visibility), _leftContainerIsFullScreen ? ViewStates.Gone : ViewStates.Visible);
            ViewHelper.SetViewProperty(_rightDropDownButton, nameof(View.Visibility), _rightContainerIsFullScreen ? ViewStates.Gone : ViewStates.Visible);
        }

        private void SwitchVisibilityLeftSitesDropDown()
        {
            _leftSitesDropDownIsVisible = !_leftSitesDropDownIsVisible;
            ChangeLeftSitesDropDownVisibility(_leftSitesDropDownIsVisible);
        }

        private void SwitchVisibilityRightSitesDropDown()
        {
            _rightSitesDropDownIsVisible = !_rightSitesDropDownIsVisible;
            ChangeRightSitesDropDownVisibility(_rightSitesDropDownIsVisible);
        }

        /// <summary>
        /// Keeps the flag in step with the view, so ViewOnTouch and the toggles see the real state.
        /// </summary>
        private void ChangeLeftSitesDropDownVisibility(bool isVisible)
        {
            SetViewProperty(Resource.Id.left_sitesDropDown, nameof(View.Visibility), isVisible ? ViewStates.Visible : ViewStates.Gone);
            _leftSitesDropDownIsVisible = isVisible;
        }

        private void ChangeRightSitesDropDownVisibility(bool isVisible)
        {
            SetViewProperty(Resource.Id.right_sitesDropDown, nameof(View.Visibility), isVisible ? ViewStates.Visible : ViewStates.Gone);
            _rightSitesDropDownIsVisible = isVisible;
        }

        /// <summary>
        /// The short delay runs before the right button's longer one. After it, the handler gives
        /// up if the right toggle is running or the right panel is full screen, so only one panel
        /// can be full screen at a time.
        /// </summary>
        private void OnClickLeftWebTwoButton(object sender, System.EventArgs e)
        {
            if (!_webViewsOnScreen)
                return;

            Activity.RunOnUiThread(async () =>
            {
                await Task.Delay(50);

                if (_clickedRightWebTwoButton)
                    return;

                if (_rightContainerIsFullScreen)
                    return;

                _clickedLeftWebTwoButton = true;
                await ClickLeftWebTwoButtonTask(sender, e);
                _clickedLeftWebTwoButton = false;
            });
        }

        /// <summary>
        /// Waits 75 ms and gives up if the left toggle is running or the left panel is full screen.
        /// </summary>
        private void OnClickRightWebTwoButton(object sender, System.EventArgs e)
        {
            if (!_webViewsOnScreen)
                return;

            if (!FullScreenEnabled())
                return;

            Activity.RunOnUiThread(async () =>
            {
                await Task.Delay(75);

                if (_clickedLeftWebTwoButton)
                    return;

                if (_leftContainerIsFullScreen)
                    return;

                _clickedRightWebTwoButton = true;
                _rightContainerIsFullScreen = !_rightContainerIsFullScreen;
                ChangeSizeAndVisibilityOfContainers();
                ChangeSitesDropDownButtonVisibility();
                SwitchFullScreenButtonsSrc();

                // On leaving right full screen, the site that was on the right moves to the left
                // panel. The right panel then gets the lowest-Id site, or the second-lowest when
                // the left panel already holds the lowest. FullScreenEnabled has ensured two sites
                // exist.
                if (!_rightContainerIsFullScreen)
                {
                    _leftSiteId = _rightSiteId;
                    await OpenLeftSite(_leftSiteId);

                    if (_leftSiteId.Equals(FirstOpenedSiteId()))
                        _rightSiteId = SecondOpenedSiteId();
                    else
                        _rightSiteId = FirstOpenedSiteId();
                    await OpenRightSite(_rightSiteId);
                }
                _clickedRightWebTwoButton = false;
            });
        }

        /// <summary>
        /// Opens the right site list sized by DropDownDimensions and fills it; the loading icon for
        /// that side is switched off first.
        /// </summary>
        private void OnClickRightWebTwoDropDown(object sender, System.EventArgs e)
        {
            if (!_webViewsOnScreen)
                return;

            SwitchWebLoadingIcon(false, ModeRight);
            var recentSitesSheetRight = InflatedView.FindViewById<LinearLayout>(Resource.Id.right_sitesDropDown);
            var recentSitesSheetParams = (RelativeLayout.LayoutParams)recentSitesSheetRight.LayoutParameters;
            var dimensions = DropDownDimensions();
            recentSitesSheetParams.Width = dimensions[0];
            recentSitesSheetParams.Height = dimensions[1];
            recentSitesSheetRight.LayoutParameters = recentSitesSheetParams;
            SwitchVisibilityRightSitesDropDown();
            ResetRightSitesRecycleView();
        }

        private void OnClickLeftWebTwoDropDown(object sender, System.EventArgs e)
        {
            if (!_webViewsOnScreen)
                return;

            SwitchWebLoadingIcon(false, ModeLeft);
            var recentSitesSheetLeft = InflatedView.FindViewById<LinearLayout>(Resource.Id.left_sitesDropDown);
            var recentSitesSheetParams = (RelativeLayout.LayoutParams)recentSitesSheetLeft.LayoutParameters;
            var dimensions = DropDownDimensions();
            recentSitesSheetParams.Width = dimensions[0];
            recentSitesSheetParams.Height = dimensions[1];
            recentSitesSheetLeft.LayoutParameters = recentSitesSheetParams;
            SwitchVisibilityLeftSitesDropDown();
            ResetLeftSitesRecycleView();
        }

        /// <summary>
        /// Goes back in every stored WebView that holds the left panel's current result site and
        /// can go back.
        /// </summary>
        private void OnClickLeftBackButton(object sender, System.EventArgs eventArgs)
        {
            if (!_webViewsOnScreen)
                return;

            foreach (var webViewStore in WebViewStore.WebViews)
            {
                if (webViewStore.ResultSiteModel == _currentLeftResultSiteModel && webViewStore.WebView.CanGoBack())
                    webViewStore.WebView.GoBack();
            }
        }

        private void OnClickRightBackButton(object sender, System.EventArgs eventArgs)
        {
            if (!_webViewsOnScreen)
                return;

            foreach (var webViewStore in WebViewStore.WebViews)
            {
                if (webViewStore.ResultSiteModel == _currentRightResultSiteModel && webViewStore.WebView.CanGoBack())
                    webViewStore.WebView.GoBack();
            }
        }

        /// <summary>
        /// Removes the left panel's stored view, so OpenLeftSite finds no cached view and builds a
        /// new one with a new search. The returned task is not awaited.
        /// </summary>
        private void OnClickLeftReloadButton(object sender, System.EventArgs eventArgs)
        {
            if (!_webViewsOnScreen)
                return;

            var webViewStore = WebViewStore.WebViews.FirstOrDefault(s => s.ResultSiteModel == _currentLeftResultSiteModel);
            if (webViewStore != null)
                WebViewStore.RemoveWebViewStoreItem(webViewStore, _leftWebViewContainer);
            SwitchWebLoadingIcon(false, ModeLeft);
            OpenLeftSite(_leftSiteId).ConfigureAwait(false);
        }

        /// <summary>
        /// Prints the left panel's page through the Android print service; any exception is logged
        /// rather than thrown.
        /// </summary>
        private void OnClickLeftPrintButton(object sender, System.EventArgs eventArgs)
        {
            if (!_webViewsOnScreen)
                return;

            var webViewStore = WebViewStore.WebViews.FirstOrDefault(s => s.ResultSiteModel == _currentLeftResultSiteModel);
            if (webViewStore != null)
            {
                try
                {
                    _printMgr.Print("Print results", webViewStore.WebView?.CreatePrintDocumentAdapter(), null);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, GetType().Name);
                }
            }
        }

        /// <summary>
        /// Right-panel counterpart of OnClickLeftReloadButton.
        /// </summary>
        private void OnClickRightReloadButton(object sender, System.EventArgs eventArgs)
        {
            if (!_webViewsOnScreen)
                return;
            var webViewStore = WebViewStore.WebViews.FirstOrDefault(s => s.ResultSiteModel == _currentRightResultSiteModel);
            if (webViewStore != null)
                WebViewStore.RemoveWebViewStoreItem(webViewStore, _rightWebViewContainer);
            SwitchWebLoadingIcon(false, ModeRight);
            OpenRightSite(_rightSiteId).ConfigureAwait(false);
        }

        /// <summary>
        /// Right-panel counterpart of OnClickLeftPrintButton.
        /// </summary>
        private void OnClickRightPrintButton(object sender, System.EventArgs eventArgs)
        {
            if (!_webViewsOnScreen)
                return;

            var webViewStore = WebViewStore.WebViews.FirstOrDefault(s => s.ResultSiteModel == _currentRightResultSiteModel);
            if (webViewStore != null)
            {
                try
                {
                    _printMgr.Print("Print results", webViewStore.WebView?.CreatePrintDocumentAdapter(), null);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, GetType().Name);
                }
            }
        }

        /// <summary>
        /// Hooks the view model's clear request and the activity swipe event, and hides both
        /// progress bars, each time the fragment resumes.
        /// </summary>
        public override void OnResume()
        {
            if (ViewModel != null)
                ViewModel.ClearWebViews += ClearWebView;

            base.OnResume();
            SwitchLeftWebViewLoading(false);
            SwitchRightWebViewLoading(false);

            if (Activity is MainActivity mainActivity)
                mainActivity.OnSwipe += MainActivityOnOnSwipe;
        }

        /// <summary>
        /// Undoes the hooks from OnResume. ClearWebViews is set to null instead of having one
        /// handler removed.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            if (ViewModel != null)
                ViewModel.ClearWebViews = null;

            if (Activity is MainActivity mainActivity)
                mainActivity.OnSwipe -= MainActivityOnOnSwipe;
        }

        /// <summary>
        /// Looks up both panels' views and sets up the site lists. Every other member depends on
        /// these fields.
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();

            _printMgr = (PrintManager)Activity.GetSystemService(Context.PrintService);

            _leftContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.left_container);
            _leftWebViewContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.left_webView_container);
            _leftWebTwoButton = InflatedView.FindViewById<ImageView>(Resource.Id.left_btnWebTwo);
            _leftDropDownButton = InflatedView.FindViewById<ImageView>(Resource.Id.left_btnSitesDropDown);
            _leftSitesRecyclerView = InflatedView.FindViewById<RecyclerView>(Resource.Id.left_recyclerView_sites);
            _leftSitesRecyclerView.HasFixedSize = true;
            _leftSitesRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            _leftWebTitle = InflatedView.FindViewById<TextView>(Resource.Id.left_txtWebTitle);
            _leftProgressBar = InflatedView.FindViewById<LinearLayout>(Resource.Id.left_progressLayout);
            _leftWebReloadButton = InflatedView.FindViewById<ImageView>(Resource.Id.left_btnReload);
            _leftWebPrintButton = InflatedView.FindViewById<ImageView>(Resource.Id.left_btnPrint);

            _rightContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.right_container);
            _rightWebViewContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.right_webView_container);
            _rightWebTwoButton = InflatedView.FindViewById<ImageView>(Resource.Id.right_btnWebTwo);
            _rightDropDownButton = InflatedView.FindViewById<ImageView>(Resource.Id.right_btnSitesDropDown);
            _rightSitesRecyclerView = InflatedView.FindViewById<RecyclerView>(Resource.Id.right_recyclerView_sites);
            _rightSitesRecyclerView.HasFixedSize = true;
            _rightSitesRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            _rightWebTitle = InflatedView.FindViewById<TextView>(Resource.Id.right_txtWebTitle);
            _rightProgressBar = InflatedView.FindViewById<LinearLayout>(Resource.Id.right_progressLayout);
            _rightWebReloadButton = InflatedView.FindViewById<ImageView>(Resource.Id.right_btnReload);
            _rightWebPrintButton = InflatedView.FindViewById<ImageView>(Resource.Id.right_btnPrint);

            // The developer option hides both print buttons.
            if (DeveloperOptions.HIDE_PRINT_BUTTON)
            {
                _leftWebPrintButton.Visibility = ViewStates.Gone;
                _rightWebPrintButton.Visibility = ViewStates.Gone;
            }
            if (App.TwoWindowMode)
                ViewHelper.SetViewProperty(_leftWebTwoButton, nameof(View.Visibility), ViewStates.Visible);
        }

        /// <summary>
        /// Each handler set here is removed in UnsetEventHandlers; the two lists must stay in step.
        /// </summary>
        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            SetClickEventHandler(_leftWebTwoButton, OnClickLeftWebTwoButton);
            SetClickEventHandler(_leftDropDownButton, OnClickLeftWebTwoDropDown);
            SetClickEventHandler(Resource.Id.left_btnBack, OnClickLeftBackButton);
            SetClickEventHandler(_leftWebReloadButton, OnClickLeftReloadButton);
            SetClickEventHandler(_leftWebPrintButton, OnClickLeftPrintButton);

            SetClickEventHandler(_rightWebTwoButton, OnClickRightWebTwoButton);
            SetClickEventHandler(_rightDropDownButton, OnClickRightWebTwoDropDown);
            SetClickEventHandler(Resource.Id.right_btnBack, OnClickRightBackButton);
            SetClickEventHandler(_rightWebReloadButton, OnClickRightReloadButton);
            SetClickEventHandler(_rightWebPrintButton, OnClickRightPrintButton);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            UnsetClickEventHandler(_leftWebTwoButton, OnClickLeftWebTwoButton);
            UnsetClickEventHandler(_leftDropDownButton, OnClickLeftWebTwoDropDown);
            UnsetClickEventHandler(Resource.Id.left_btnBack, OnClickLeftBackButton);
            UnsetClickEventHandler(_leftWebReloadButton, OnClickLeftReloadButton);
            UnsetClickEventHandler(_leftWebPrintButton, OnClickLeftPrintButton);

            UnsetClickEventHandler(_rightWebTwoButton, OnClickRightWebTwoButton);
            UnsetClickEventHandler(_rightDropDownButton, OnClickRightWebTwoDropDown);
            UnsetClickEventHandler(Resource.Id.right_btnBack, OnClickRightBackButton);
            UnsetClickEventHandler(_rightWebReloadButton, OnClickRightReloadButton);
            UnsetClickEventHandler(_rightWebPrintButton, OnClickRightPrintButton);
        }

        /// <summary>
        /// A touch outside an open drop-down closes it. Touches on the drop-down's own button are
        /// excluded so that button's click handler alone toggles it; otherwise it would close and
        /// then reopen.
        /// </summary>
        public override void ViewOnTouch(MotionEvent ev)
        {
            base.ViewOnTouch(ev);

            if (_leftSitesDropDownIsVisible)
            {
                if (!ViewHelper.CheckIfViewIsTouched(InflatedView.FindViewById(Resource.Id.left_sitesDropDown), ev) && !ViewHelper.CheckIfViewIsTouched(InflatedView.FindViewById(Resource.Id.left_btnSitesDropDown), ev))
                {
                    SwitchVisibilityLeftSitesDropDown();
                }
            }
            if (_rightSitesDropDownIsVisible)
            {
                if (!ViewHelper.CheckIfViewIsTouched(InflatedView.FindViewById(Resource.Id.right_sitesDropDown), ev) && !ViewHelper.CheckIfViewIsTouched(InflatedView.FindViewById(Resource.Id.right_btnSitesDropDown), ev))
                {
                    SwitchVisibilityRightSitesDropDown();
                }
            }
        }

        /// <summary>
        /// After a rotation, both drop-downs are hidden, since their size came from the old
        /// orientation, and the panel widths are recalculated for the new screen width.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            if (_webViewsOnScreen && IsOrientationChanged)
            {
                SetViewProperty(Resource.Id.left_sitesDropDown, nameof(View.Visibility), ViewStates.Gone);
                SetViewProperty(Resource.Id.right_sitesDropDown, nameof(View.Visibility), ViewStates.Gone);

                ChangeSizeAndVisibilityOfContainers();
            }
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);

            if (!args.PropertyName.Equals(nameof(ViewModel.Loading))) return;

            // Both progress bars show while the view model is loading and are hidden again after
            // 10 seconds even if loading has not finished; page-finished events can hide them
            // sooner.
            if (ViewModel.Loading)
            {
                SwitchLeftWebViewLoading(true);
                Task.Delay(10000).ContinueWith(_ => SwitchLeftWebViewLoading(false));
                SwitchRightWebViewLoading(true);
                Task.Delay(10000).ContinueWith(_ => SwitchRightWebViewLoading(false));
            }
            else
            {
                SwitchLeftWebViewLoading(false);
                SwitchRightWebViewLoading(false);
            }
        }

        /// <summary>
        /// Detaches all views from both panel containers without disposing them; the store entries
        /// remain.
        /// </summary>
        protected override void ClearOnCloseView()
        {
            base.ClearOnCloseView();

            if (_leftWebViewContainer?.ChildCount > 0)
                _leftWebViewContainer?.RemoveAllViews();

            if (_rightWebViewContainer?.ChildCount > 0)
                _rightWebViewContainer?.RemoveAllViews();
        }

        /// <summary>
        /// A second browser counts as open when the right site id is positive; OpenWebViews sets it
        /// to 0 when opening left-only.
        /// </summary>
        protected override bool TwoBrowsersOpened()
        {
            return _rightSiteId > 0;
        }

        protected override bool ClickedWebTwoButton()
        {
            return _clickedLeftWebTwoButton || _clickedRightWebTwoButton;
        }

        /// <summary>
        /// Shows the panels and opens the sites chosen in the view model. This is async void, so
        /// callers do not wait for it, and errors inside the try block are only logged.
        /// </summary>
        protected override async void OpenWebViews(bool leftFullScreen)
        {
            base.OpenWebViews(leftFullScreen);

            // In two-window mode the web view panel is made invisible. A left-only open resets the
            // layout to left full screen and forgets the right site.
            if (App.TwoWindowMode)
            {
                SetViewPropertyVisibility(Resource.Id.webview_panel, ViewStates.Invisible);
                if (leftFullScreen)
                {
                    _leftContainerIsFullScreen = true;
                    _rightContainerIsFullScreen = false;
                    _rightSiteId = 0;
                }

                ChangeSizeAndVisibilityOfContainers();
                ChangeSitesDropDownButtonVisibility();
            }

            try
            {
                HideForm();
                HideSites();
                HideMyPicks();
                HideHistoryQuery();
                ShowWebViews();

                if (WebViewStore.WebViews == null)
                    WebViewStore.WebViews = new List<WebViewStoreItem>();

                // Outside split two-window mode each selected id is opened in turn on the left,
                // and each open hides the previous one, so the last id ends up shown. In split
                // two-window mode the remembered left site is reopened instead.
                foreach (var siteId in ViewModel.SearchSiteIds)
                {
                    if (App.TwoWindowMode && !leftFullScreen)
                        await OpenLeftSite(_leftSiteId);
                    else
                        await OpenLeftSite(siteId);
                }

                if (App.TwoWindowMode && !leftFullScreen && _rightSiteId > 0)
                    await OpenRightSite(_rightSiteId);

                // The browser help popup is shown only in two-window mode with one browser open,
                // unless the user has turned it off.
                if (App.TwoWindowMode && !TwoBrowsersOpened() && !Fenrolix.Helpers.Settings.DontShowBrowserPopup)
                {
                    InitDialogBrowserPopup();
                    ShowDialogHelp();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, GetType().Name);
            }

            if (App.TwoWindowMode)
                SwitchFullScreenButtonsSrc();
        }

        /// <summary>
        /// Pauses every stored WebView and hides both panels. The views stay in the store, so the
        /// panels can be shown again quickly.
        /// </summary>
        protected override void HideWebViews()
        {
            if (!_webViewsOnScreen)
                return;

            if (App.TwoWindowMode)
                SetViewPropertyVisibility(Resource.Id.webview_panel, ViewStates.Visible);

            try
            {
                WebViewStore.WebViews?.ForEach(w =>
                {
                    if (w.WebView != null && !w.WebView.Disposed)
                        w.WebView.Pause();
                });
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "FormBase");
            }

            ViewHelper.SetViewProperty(_leftContainer, nameof(View.Visibility), ViewStates.Gone);
            ViewHelper.SetViewProperty(_rightContainer, nameof(View.Visibility), ViewStates.Gone);

            _webViewsOnScreen = false;
        }
    }
}

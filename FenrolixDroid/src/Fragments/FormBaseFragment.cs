/*
 * Runs the shared Android form screen by wiring a FormViewModel's actions and property changes to
 * view switching between the form, the site list, the recent results list, the history list, the
 * help overlay, the calendar host and a price-alert panel built in code. OnCreateView looks up the
 * controls and calls the virtual hooks that subclasses fill. OnResume subscribes the view model
 * actions, attaches click handlers and reopens the last navigation target, and OnPause detaches
 * them again. Flight traveler pickers keep their counts in ViewModel.FormFlightTravelersTypes with
 * one child-age picker per child, and infants are capped by adults plus seniors. Price alerts are
 * Search records flagged IsPersistent in RecentSitesStore, and FenrolixService is started with a
 * query id or stopped once no alert remains.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using ShowFlags = Android.Views.InputMethods.ShowFlags;
using Orientation = Android.Widget.Orientation;
using ResOrientation = Android.Content.Res.Orientation;
using Menu = Fenrolix.Models.Menu;
using Search = Fenrolix.Models.Search.Search;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Controls.NumberPicker;
using Fenrolix.Droid.Controls.NumberPicker.Enums;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Models;
using Fenrolix.Droid.Service;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Models.LocationModels;
using Fenrolix.Models.Requests;
using Fenrolix.Models.SitesModels;
using Fenrolix.ViewModels.Base;
using Fenrolix.ViewModels.Form;
using Fenrolix.ViewModels.Home;
using Airport = Fenrolix.Models.LocationModels.Airport;

namespace Fenrolix.Droid.Fragments
{
    /// <summary>
    /// Shared base for the flight and hotel form screens. It drives the traveler pickers, the site
    /// picker, the recent results and history lists, the help overlay and the price-alert panel.
    /// Subclasses supply layouts, web views and bindings through the virtual hooks.
    /// </summary>
    public abstract class FormBaseFragment : BaseFragment<FormViewModel>
    {
        /// <summary>
        /// One shared instance supplies the random Ids given to flight child-age rows in
        /// NumberPickerFlightTravelerValueChanged.
        /// </summary>
        private readonly Random _rnd = new Random();
        /// <summary>
        /// True while the form container is the visible screen. ShowForm sets it, and OpenAddSite
        /// and OpenResults clear it before they switch away. It is protected so subclasses can read
        /// it.
        /// </summary>
        protected bool FormOnScreen = true;

        /// <summary>
        /// Cached counts that CountTravelers fills from the flight traveler list.
        /// CorrectInfantsCount and SetIncrementDecrementButtons read these fields instead of
        /// recounting, so CountTravelers has to run before them or they work on stale numbers.
        /// </summary>
        private int _infantsCount;

        private int _adultsCount;
        /// <summary>
        /// First visible row of the sites list. HideSites saves it, and
        /// ResetSitesRecyclerViewAdapter passes it back to RestorePosition when the adapter is
        /// rebuilt with an empty filter.
        /// </summary>
        private int _lvSitesPreviousFirstVisiblePosition;
        private int _seniorsCount;
        /// <summary>
        /// Press time of the last Down event in Unix-epoch milliseconds. ViewOnTouch sets it and
        /// compares it with the Up time to tell a tap from a long touch.
        /// </summary>
        private double _touchEventClickTime;
        /// <summary>
        /// The only write to this flag here is in DismissContainerCalendar, which clears it every
        /// time the calendar host is emptied.
        /// </summary>
        protected bool DpIsBusy;
        /// <summary>
        /// The control references below are looked up once, in InitControls, from InflatedView.
        /// Methods that use them expect InitControls to have run during OnCreateView.
        /// </summary>
        private Button _bntCancelRequest;
        private LinearLayout _containerPersistentQuery;
        private EditText _editSearch;
        private ImageView _ivBottomMenuMyPicks;
        private ImageView _ivBottomMenuPlus;
        private LinearLayout _lBottomMenuMyPicksContainer;
        private LinearLayout _lBottomMenuPlusContainer;
        private LinearLayout _lRecentSitesContainer;
        private LinearLayout _lHistoryQueryContainer;
        private RecyclerView _rvResults;
        private RecyclerView _rvHistory;
        private SafeRecyclerView _rvSites;
        private ResultsRecyclerViewAdapter _sitesRecyclerAdapter;
        /// <summary>
        /// Protected so subclasses can fill or inspect them. The two traveler containers hold the
        /// SafeNumberPicker rows that the picker methods add, remove and scan by child index. This
        /// class reads both traveler containers but never assigns them.
        /// </summary>
        protected LinearLayout ContainerCalendar;
        protected LinearLayout LRoomTravelersContainer;
        protected LinearLayout LTravelersContainer;

        /// <summary>
        /// Root of the form screen, found in OnCreateView. ShowForm and HideForm toggle its
        /// visibility.
        /// </summary>
        public LinearLayout LFormContainer { get; set; }

        /// <summary>
        /// Layout resource id handed to the base fragment.
        /// </summary>
        protected override int FragmentId => Resource.Layout.FragmentForm;

        /// <summary>
        /// Holds which help text the shared help overlay currently carries, HelpDialogAddSite or
        /// HelpDialogTwoBrowser. AdjustDialogCenterContainer chooses its margins from this value,
        /// so both Init methods set it before they adjust.
        /// </summary>
        public int HelpDialogInitialized { get; set; }

        /// <summary>
        /// The two values used for HelpDialogInitialized. An int property starts at 0, which equals
        /// HelpDialogAddSite, so an overlay that was never set up is laid out as the add-site
        /// dialog.
        /// </summary>
        public const int HelpDialogAddSite = 0;
        public const int HelpDialogTwoBrowser = 1;

        /// <summary>
        /// Applies the dimension-resource padding to the main container, repositions the help
        /// overlay if it is showing, and resizes the results and history boxes.
        /// InitControlProperties calls it, and so does OnConfigurationChanged after a real
        /// orientation change, so the resource dimensions are read again each time the layout may
        /// have changed.
        /// </summary>
        protected void AdjustFormPadding()
        {
            var mainContainer = InflatedView.FindViewById(Resource.Id.container_main) as LinearLayout;
            // Without a main container the method stops early, so no padding is set and the
            // results and history boxes keep their size.
            if (mainContainer == null)
            {
                return;
            }

            // The orientation is initialised lazily from the container size on first layout.
            // AdjustDialogCenterContainer reads it later.
            if (AppFenrolix.CurrentOrientation == null)
            {
                AppFenrolix.InitCurrentOrientation(mainContainer.Width, mainContainer.Height);
            }

            // GetDimension returns a float pixel value, and the cast drops the fraction. For
            // example, 15.75 becomes 15.
            var leftPaddingSize = (int) Resources.GetDimension(Resource.Dimension.fragment_container_main_padding_left);
            var topPaddingSize = (int) Resources.GetDimension(Resource.Dimension.fragment_container_main_padding_top);
            var rightPaddingSize = (int) Resources.GetDimension(Resource.Dimension.fragment_container_main_padding_right);
            var bottomPaddingSize = (int) Resources.GetDimension(Resource.Dimension.fragment_container_main_padding_bottom);
            mainContainer.SetPadding(
                leftPaddingSize,
                topPaddingSize,
                rightPaddingSize,
                bottomPaddingSize);

            // The help dialog is repositioned only while it is showing, since its margins depend
            // on orientation.
            if (InflatedView.FindViewById(Resource.Id.containerDialogHelp).Visibility == ViewStates.Visible)
            {
                AdjustDialogCenterContainer();
            }

            AdjustResultsContainer();
            AdjustHistoryContainer();
        }

        /// <summary>
        /// Sets the results box to the configured width and height. Nothing happens if the view is
        /// missing or its layout params are not LinearLayout params.
        /// </summary>
        private void AdjustResultsContainer()
        {
            var width = (int) Resources.GetDimension(Resource.Dimension.fragment_results_container_width);
            var height = (int) Resources.GetDimension(Resource.Dimension.fragment_results_container_height);
            if (InflatedView.FindViewById(Resource.Id.results_container) is LinearLayout resultsContainer &&
                resultsContainer.LayoutParameters is LinearLayout.LayoutParams layoutParams)
            {
                layoutParams.Width = width;
                layoutParams.Height = height;
                // Assigning LayoutParameters again makes the view request a new layout with the
                // changed size.
                resultsContainer.LayoutParameters = layoutParams;
            }
        }

        /// <summary>
        /// Same sizing as AdjustResultsContainer, applied to the history box. Both lists take their
        /// size from the results dimension resources.
        /// </summary>
        private void AdjustHistoryContainer()
        {
            var width = (int) Resources.GetDimension(Resource.Dimension.fragment_results_container_width);
            var height = (int) Resources.GetDimension(Resource.Dimension.fragment_results_container_height);
            if (InflatedView.FindViewById(Resource.Id.history_container) is LinearLayout resultsContainer &&
                resultsContainer.LayoutParameters is LinearLayout.LayoutParams layoutParams)
            {
                layoutParams.Width = width;
                layoutParams.Height = height;
                resultsContainer.LayoutParameters = layoutParams;
            }
        }

        /// <summary>
        /// Shows the highlighted bell when RecentSitesStore.HasPersistentQuery is true and the
        /// plain bell otherwise. It runs after every alert change and on resume for flight forms.
        /// </summary>
        private void SwitchImgAlertState()
        {
            var hasPersistentQuery = RecentSitesStore.HasPersistentQuery();
            (InflatedView.FindViewById(Resource.Id.imgAlert) as ImageView)?.SetImageResource(hasPersistentQuery ? Resource.Drawable.bell_hovered : Resource.Drawable.bell);
        }

        /// <summary>
        /// Rebuilds the price-alert panel from scratch on each call: a header, a row offering the
        /// current query, a second header, then one row per tracked query or a placeholder. Row
        /// click handlers call this method again, so the panel reflects the store after each
        /// change. Exceptions are logged under the fragment's type name and do not reach the click
        /// handler.
        /// </summary>
        private void RedrawPersistentQuery()
        {
            try
            {
                _containerPersistentQuery.RemoveAllViews();
                var container = new LinearLayout(Activity) {Orientation = Orientation.Vertical};
                // Clickable, so taps on the panel itself are consumed here and do not reach
                // _containerPersistentQuery, whose click handler dismisses the whole overlay.
                container.Clickable = true;

                container.SetBackgroundResource(Resource.Drawable.PersistentQuery);
                // SetPadding takes raw pixels, so these values are not scaled by screen density.
                container.SetPadding(20, 20, 20, 60);

                var headerQuery = new LinearLayout(Activity) { Orientation = Orientation.Horizontal };
                headerQuery.SetPadding(0, 4, 0, 4);
                headerQuery.SetBackgroundColor(Color.ParseColor("#FFFFFF"));

                TextView txtPersistentSearch = new TextView(Activity);
                txtPersistentSearch.Text = "Set Price alert for current Search";
                txtPersistentSearch.SetTextColor(Color.Black);
                txtPersistentSearch.SetTypeface(null, TypefaceStyle.Bold);
                headerQuery.AddView(txtPersistentSearch);

                container.AddView(headerQuery);

                // The same PersistentQueryItem layout serves the offer row, each tracked row and
                // the empty placeholder. Only the texts, the background and the click handler
                // differ.
                View txtPersistentHover = LayoutInflater.From(Activity).Inflate(Resource.Layout.PersistentQueryItem, null, false);
                TextView txtPersistentName = txtPersistentHover.FindViewById<TextView>(Resource.Id.txtPersistentName);
                txtPersistentName.Text = @"None";

                // The result may be null. In that case the row keeps the "None" text set above.
                var currentQuery = RecentSitesStore.LastQuery(ViewModel.FormModeId);
                // The "set alert" row is active only for a last query that is valid and not
                // already tracked. Otherwise it stays as "None" with no click handler.
                if (currentQuery != null && !currentQuery.IsPersistent  && FlightSearchRequestData.IsValid(currentQuery))
                {
                    txtPersistentName.Text = currentQuery.Name;
                    txtPersistentHover.Click += async (sender, args) =>
                    {
                        // When this check fails, the tap ends before any prompt appears.
                        if (!Fenrolix.Helpers.Utils.CheckIfAppIsUpToDate())
                        {
                            return;
                        }
                        // Tracking starts only when the alert returns true. Any other answer
                        // leaves the query untouched.
                        var isYes = await Fenrolix.Helpers.SafeServiceContainer.Resolve<IUserInteraction>()
                            .DisplayNativeAlert("Are you sure?",
                                "Track " + currentQuery.Name + " for lowest price?", "Ok", "Cancel");
                        if(isYes)
                        {
                            // The flag is saved before the panel is redrawn, so the redraw moves
                            // this query from the offer row into the alerts list.
                            currentQuery.IsPersistent = true;
                            RecentSitesStore.InsertOrUpdate(currentQuery);
                            RedrawPersistentQuery();
                            SwitchImgAlertState();
                            // The service receives the query id together with the HasNewQuery
                            // flag, so it can begin tracking this query.
                            StartPersistentSearch(currentQuery.Id);
                        }
                    };

                    // The offer row shows a plus sign in the accent colour, while tracked rows
                    // show a cross, so the sign tells adding apart from removing.
                    TextView txtPersistentCross = txtPersistentHover.FindViewById<TextView>(Resource.Id.txtPersistentCross);
                    txtPersistentCross.Text = "+";
                    txtPersistentCross.SetTextColor(Color.ParseColor("#224287"));
                }
                container.AddView(txtPersistentHover);

                var txtPersistentQueries = new TextView(Activity);
                txtPersistentQueries.Text = "Show current price alerts";
                txtPersistentQueries.SetTextColor(Color.Black);
                txtPersistentQueries.SetTypeface(null, TypefaceStyle.Bold);
                container.AddView(txtPersistentQueries);

                // Both a null list and an empty list fall through to the single placeholder row.
                var persistentList = RecentSitesStore.Persistent();
                if (persistentList != null && persistentList.Any())
                {
                    // Row counter used only to alternate the row backgrounds.
                    int i = 0;
                    foreach (var query in persistentList)
                    {
                        var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.PersistentQueryItem, null, false);
                        // Alternating grey and white rows, starting with grey at index 0.
                        view.SetBackgroundColor(i % 2 == 0 ? Color.ParseColor("#d3d3d3") : Color.ParseColor("#FFFFFF"));
                        view.FindViewById<TextView>(Resource.Id.txtPersistentName).Text = query.Name;
                        // Each handler captures its own query through the foreach variable, so
                        // tapping the second row cancels exactly that search.
                        view.Click += async (sender, args) =>
                        {
                            var isYes = await Fenrolix.Helpers.SafeServiceContainer.Resolve<IUserInteraction>()
                                .DisplayNativeAlert("Are you sure?", "Cancel " +
                                                                     query.Name + " price tracking?", "Ok", "Cancel");
                            if (isYes)
                            {
                                // The flag is cleared and saved first, so the redraw drops this
                                // row before the remaining count is checked.
                                query.IsPersistent = false;
                                RecentSitesStore.InsertOrUpdate(query);
                                RedrawPersistentQuery();
                                SwitchImgAlertState();

                                // Counts the searches still marked persistent, blocking on the
                                // async query. The tracking service is stopped only when none
                                // remain.
                                if (Db.Connection.Table<Search>().Where(s => s.IsPersistent).CountAsync().Result <= 0)
                                {
                                    // Only a MainActivity host can stop the service. With any
                                    // other host the stop is skipped.
                                    if (Activity is MainActivity activity)
                                    {
                                        activity.StopPersistentService();
                                    }
                                }
                            }
                        };
                        // Tracked rows show a cross, marking a tap as removal.
                        view.FindViewById<TextView>(Resource.Id.txtPersistentCross).Text = "╳";

                        container.AddView(view);
                        i++;
                    }
                }
                else
                {
                    // The placeholder row gets no click handler, so tapping it does nothing.
                    var viewInfo = LayoutInflater.From(Activity).Inflate(Resource.Layout.PersistentQueryItem, null, false);
                    viewInfo.SetBackgroundColor(Color.ParseColor("#d3d3d3"));
                    viewInfo.FindViewById<TextView>(Resource.Id.txtPersistentName).Text = "No alerts have been set yet";
                    container.AddView(viewInfo);
                }

                // The scroll view lets a long alert list scroll inside the panel instead of
                // running off the screen.
                var scrollView = new ScrollView(Activity);
                scrollView.AddView(container, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.WrapContent));

                DisplayMetrics metrics = Resources.DisplayMetrics;
                int height = metrics.HeightPixels;
                int width = metrics.WidthPixels;
                // Sizing to the shorter screen side lets the panel fit in either orientation. On a
                // 1080x1920 screen, for example, it is 1080 - 100 = 980 px wide.
                int smaller = height < width ? height : width;

                var mainContainer = new LinearLayout(Activity);
                // The margins are pixels. In portrait, where the width is the shorter side, the
                // panel ends up 100 px narrower than the screen.
                mainContainer.AddView(scrollView, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { Width = smaller -  100,TopMargin = 120, BottomMargin = 100});

                // Center gravity places the panel in the middle of the overlay container.
                _containerPersistentQuery.AddView(mainContainer, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
                { Gravity = GravityFlags.Center});
            }
            catch (Exception e)
            {
                Logger.LogError(e, GetType().Name);
            }
        }

        /// <summary>
        /// Starts FenrolixService with an Intent carrying the two extras. It is called only after
        /// the query has been saved with IsPersistent set.
        /// </summary>
        private void StartPersistentSearch(int currentQueryId)
        {
            var serviceIntent = new Intent(Activity, typeof(FenrolixService));
            serviceIntent.PutExtra("HasNewQuery", true);
            serviceIntent.PutExtra("idQuery", currentQueryId);

            // The start request is issued off the UI thread.
            Task.Run(() => Activity.StartService(serviceIntent));
        }

        /// <summary>
        /// Sets the img_where image. The two null-conditional calls turn it into a no-op when the
        /// view or the image is missing.
        /// </summary>
        protected void SetImgWhereResource(int id)
        {
            (InflatedView?.FindViewById<ImageView>(Resource.Id.img_where))?.SetImageResource(id);
        }

        /// <summary>
        /// Handler for the view model's NewSiteSearch action. It only reloads the results list from
        /// the store and leaves the current screen as it is.
        /// </summary>
        private void NewSiteSearch()
        {
            SetRecyclerViewResultsAdapter();
        }

        /// <summary>
        /// Replaces the sites adapter with a new one built over the view model's settings list,
        /// which drops any earlier filtering and recent marks. When the list is null the method
        /// returns at once and the old adapter stays in place.
        /// </summary>
        private void ResetSitesRecyclerViewAdapter()
        {
            if (ViewModel.SettingsSiteModelList == null)
            {
                return;
            }
            var settingsSites = ViewModel.SettingsSiteModelList;
            _sitesRecyclerAdapter = new ResultsRecyclerViewAdapter(Activity, settingsSites, OnItemClickSites,
                Resource.Layout.item_search_sites_add);
            // An empty id list clears any recent-search marks on the fresh adapter.
            _sitesRecyclerAdapter.UpdateObjectsByRecent(new List<int>());
            _rvSites.SetAdapter(_sitesRecyclerAdapter);
            // A reset adapter means no site is selected.
            ViewModel.FormIdSettingsSite = 0;
            // A non-empty filter is reapplied, which takes the place of restoring the saved scroll
            // position.
            if (!string.IsNullOrEmpty(_editSearch.Text))
            {
                FilterSearch(_editSearch.Text);
            }
            else
            {
                _rvSites.RestorePosition(_lvSitesPreviousFirstVisiblePosition);
            }
        }

        /// <summary>
        /// Handler for the view model's ClearMyPicks action. It does a full adapter reset, which
        /// also sets FormIdSettingsSite to 0.
        /// </summary>
        private void ClearMyPicks()
        {
            ResetSitesRecyclerViewAdapter();
        }

        /// <summary>
        /// Makes the form the visible screen again and turns touch input back on.
        /// </summary>
        private void ShowForm()
        {
            FormOnScreen = true;
            ViewHelper.VisibilityVisible(LFormContainer);
            // The history menu entry exists only while the form is on screen. ShowForm adds it if
            // missing and HideForm removes it.
            var histroyItem = MenuItems.FirstOrDefault(item => item.Title == ViewModel.HistoryQuery);
            if (histroyItem == null)
            {
                AddHistroyItem();
            }
            // Touch is enabled on every show, since other screens pass false through
            // ChangeTouchable.
            ChangeTouchable(true);
        }

        /// <summary>
        /// Takes the form off screen and removes the history entry from both MenuItems and the
        /// drawer views. FormOnScreen is left as it is, so callers that need it cleared set it
        /// themselves, as OpenAddSite does.
        /// </summary>
        protected void HideForm()
        {
            var histroyItem = MenuItems.FirstOrDefault(item => item.Title == ViewModel.HistoryQuery);
            if (histroyItem != null)
            {
                // The menu list index is used as the drawer child index, which assumes both lists
                // were filled in the same order.
                var index = MenuItems.IndexOf(histroyItem);
                InflatedView.FindViewById<LinearLayout>(Resource.Id.SlideMenuItemsContainer).RemoveViewAt(index);
                MenuItems.Remove(histroyItem);
            }

            ViewHelper.VisibilityGone(LFormContainer);
        }


        /// <summary>
        /// Shows the recent results list after closing the calendar and alert overlays, so that
        /// only one overlay covers the form.
        /// </summary>
        private void ShowResults()
        {
            DismissContainerCalendar();
            DismissContainerPersistentQuery();
            ViewHelper.SetViewProperty(_lRecentSitesContainer, "Visibility", ViewStates.Visible);
            ChangeTouchable(true);
        }

        protected void HideMyPicks()
        {
            ViewHelper.SetViewProperty(_lRecentSitesContainer, "Visibility", ViewStates.Gone);
        }

        /// <summary>
        /// Same sequence as ShowResults, applied to the history list.
        /// </summary>
        private void ShowHistoryQuery()
        {
            DismissContainerCalendar();
            DismissContainerPersistentQuery();
            ViewHelper.SetViewProperty(_lHistoryQueryContainer, "Visibility", ViewStates.Visible);
            ChangeTouchable(true);
        }

        protected void HideHistoryQuery()
        {
            ViewHelper.SetViewProperty(_lHistoryQueryContainer, "Visibility", ViewStates.Gone);
        }

        /// <summary>
        /// Shows the site search box and list. The "not found" text is visible only when the
        /// settings list has no entries.
        /// </summary>
        private void ShowSites()
        {
            DismissContainerCalendar();
            DismissContainerPersistentQuery();
            SetViewProperty(Resource.Id.container_site_search, "Visibility", ViewStates.Visible);
            SetViewProperty(Resource.Id.rv_settings_sites, "Visibility", ViewStates.Visible);
            SetViewProperty(Resource.Id.txt_site_not_found, "Visibility",
                ViewModel.SettingsSiteModelList.Count > 0 ? ViewStates.Invisible : ViewStates.Visible);
            ChangeTouchable(true);
            // The add-site help appears once per Go tap. OnClickBntGoForm sets ShowHelpView, and
            // it is cleared here after the help is shown. The user's "don't show again" setting
            // suppresses it completely.
            if (ViewModel.ShowHelpView && !Settings.DontShowAgain)
            {
                InitDialogAddSiteHelp();
                ShowDialogHelp();
                ViewModel.ShowHelpView = false;
            }
        }

        protected void HideSites()
        {
            // Saves the scroll position so ResetSitesRecyclerViewAdapter can restore it when no
            // filter text is active.
            _lvSitesPreviousFirstVisiblePosition = _rvSites.CurrentPosition();
            SetViewProperty(Resource.Id.container_site_search, "Visibility", ViewStates.Gone);
            SetViewProperty(Resource.Id.rv_settings_sites, "Visibility", ViewStates.Gone);
        }

        /// <summary>
        /// Forwards the touch lock to MainActivity. With any other host activity the call does
        /// nothing.
        /// </summary>
        protected void ChangeTouchable(bool canTouchView)
        {
            if (Activity is MainActivity activity)
            {
                activity.ChangeTouchable(canTouchView);
            }
        }


        /// <summary>
        /// While the field is empty the clear button is Invisible rather than Gone, so it keeps its
        /// space and the search row does not shift.
        /// </summary>
        private void SwitchVisibilityBtnSearchClear()
        {
            ViewHelper.Visibility(Resource.Id.btn_search_clear, InflatedView, string.IsNullOrEmpty(_editSearch.Text) ? ViewStates.Invisible : ViewStates.Visible);
        }

        /// <summary>
        /// Applies the filter text to the sites adapter and redraws it. Any previous site selection
        /// is cleared first, even when there is no adapter to filter.
        /// </summary>
        private void FilterSearch(string text)
        {
            if (ViewModel != null)
            {
                ViewModel.FormIdSettingsSite = 0;
            }
            if (_sitesRecyclerAdapter == null)
            {
                return;
            }
            _sitesRecyclerAdapter.FilterSites(text);
            _sitesRecyclerAdapter?.NotifyDataSetChanged();
        }


        private bool CanOpenAddSite()
        {
            // Sites and results open only while the slide menu is present and not visible.
            return LSlideMenu != null && !LSlideMenu.Visibility.Equals(ViewStates.Visible);
        }

        /// <summary>
        /// Switches to the site picker: a fresh adapter, recent marks for the current form, every
        /// other screen hidden, the loading icon off, then the sites list shown. While the slide
        /// menu is open it does nothing.
        /// </summary>
        private void OpenAddSite()
        {
            if (!CanOpenAddSite())
            {
                return;
            }

            // The adapter is rebuilt before the recent marks are applied, because
            // ResetSitesRecyclerViewAdapter clears them.
            ResetSitesRecyclerViewAdapter();
            UpdateSitesAdapterByMyPicks();
            // Marks the form as off screen before hiding it, for code that checks FormOnScreen.
            FormOnScreen = false;
            HideForm();
            HideMyPicks();
            HideHistoryQuery();
            HideWebViews();
            SwitchWebLoadingIcon(false, ModeBoth);
            ShowSites();
        }

        /// <summary>
        /// Marks the sites searched under the current form hash and form mode as recent. Without an
        /// adapter it does nothing.
        /// </summary>
        private void UpdateSitesAdapterByMyPicks()
        {
            if (_sitesRecyclerAdapter == null)
            {
                return;
            }

            var searchSiteList = RecentSitesStore.SearchSiteListByFormHash(ViewModel.CurrentFormHash, ViewModel.FormModeId);
            // Sites are marked as recent only after a search has been done in this form mode.
            if (searchSiteList != null && Fenrolix.Services.DataStore.StartSettingsStore.BaseStartSettingsStore.WasSearch.ContainsKey(ViewModel.FormModeId))
            {
                // Each stored search site contributes its IdSettingsSite to the marked set.
                _sitesRecyclerAdapter.UpdateObjectsByRecent(searchSiteList.Select(ss => ss.IdSettingsSite));
            }
        }

        /// <summary>
        /// Same slide-menu rule as CanOpenAddSite.
        /// </summary>
        private bool CanOpenResults()
        {
            return LSlideMenu != null && !LSlideMenu.Visibility.Equals(ViewStates.Visible);
        }

        /// <summary>
        /// Opens the recent results overlay over the current screen. Unlike OpenAddSite it does not
        /// hide the form, but it still sets FormOnScreen to false.
        /// </summary>
        private void OpenResults()
        {
            if (!CanOpenResults())
            {
                return;
            }

            
            SetRecyclerViewResultsAdapter();
            FormOnScreen = false;
            SwitchWebLoadingIcon(false, ModeBoth);
            ShowResults();
        }

        /// <summary>
        /// Reloads the history list from the store and shows it. No slide-menu check is made here.
        /// </summary>
        private void OpenHistoryAction()
        {
            SetRecyclerViewHistoryAdapter();
            ShowHistoryQuery();
        }

        /// <summary>
        /// Loads the found sites for the current form mode. A null ViewModel passes a null mode id
        /// to the store.
        /// </summary>
        private void SetRecyclerViewResultsAdapter()
        {
            var foundSitesList = RecentSitesStore.SearchSitesFromRecentSitesStore(ViewModel?.FormModeId);
            _rvResults.SetAdapter(new ResultsRecyclerViewAdapter(Activity, foundSitesList, OnItemClickResults,
                Resource.Layout.item_results));
        }

        /// <summary>
        /// Lists the stored searches for this form mode. A row click restores that query through
        /// OnItemClickHistory.
        /// </summary>
        private void SetRecyclerViewHistoryAdapter()
        {
            var searchList = RecentSitesStore.SearchList(ViewModel?.FormModeId);
            _rvHistory.SetAdapter(new ResultsRecyclerViewAdapter(Activity, searchList, OnItemClickHistory, Resource.Layout.item_history_query));
        }





        /// <summary>
        /// Empties and hides the calendar host. DpIsBusy is cleared even when there is no host.
        /// </summary>
        protected void DismissContainerCalendar()
        {
            if (ContainerCalendar != null)
            {
                ContainerCalendar.RemoveAllViews();
                ViewHelper.VisibilityGone(ContainerCalendar);
            }
            DpIsBusy = false;
        }

        /// <summary>
        /// Dropping the panel's views means RedrawPersistentQuery builds it from scratch the next
        /// time the bell is tapped.
        /// </summary>
        protected void DismissContainerPersistentQuery()
        {
            if (_containerPersistentQuery != null)
            {
                _containerPersistentQuery.RemoveAllViews();
                ViewHelper.VisibilityGone(_containerPersistentQuery);
            }
        }

        /// <summary>
        /// Copies the five airport fields from the Java-side object into a new Airport. Any other
        /// Airport fields keep their defaults.
        /// </summary>
        protected Airport GetAirportByJavaOblect(AirportJava airportJava)
        {
            return new Airport
            {
                Code = airportJava.Code,
                Name = airportJava.Name,
                StateCode = airportJava.StateCode,
                CountryCode = airportJava.CountryCode,
                Id = airportJava.Id
            };
        }

        /// <summary>
        /// doNotAdd builds the picker for an entry already in the list, without adding that entry
        /// again.
        /// </summary>
        protected void AddChildAgesTraveler(TravelerType formTravelersType, bool doNotAdd = false, bool isHotelTravellers = true)
        {
            // The entry joins the list before its picker is created and appended, so the entry's
            // position in the list and the picker's position in the container move in step.
            if (!doNotAdd)
            {
                if (isHotelTravellers)
                {
                    ViewModel.FormHotelTravelersTypes.Add(formTravelersType);
                }
                else
                {
                    ViewModel.FormFlightTravelersTypes.Add(formTravelersType);
                }
            }

            // Child-age rows are appended to the hotel room container or the flight traveler
            // container, depending on isHotelTravellers.
            var numberPicker = (SafeNumberPicker) Activity.LayoutInflater.Inflate(Resource.Layout.NumberPicker, null);
            // Flight child ages range from 2 to 17 and hotel child ages from 0 to 17. The same
            // bounds are applied again after every change below.
            numberPicker.SetMin(!isHotelTravellers ? 2 : 0);
            // Each press changes the age by one year.
            numberPicker.SetUnit(1);
            // The picker carries its TravelerType, so the change handler can find the matching
            // list entry by Id.
            numberPicker.SetId(new NumberPickerObject
            {
                IdCollection = 0,
                TravelerType = formTravelersType
            });
            // The picker starts at the entry's Count, which for an age row is the age.
            numberPicker.SetValue(formTravelersType.Count);
            numberPicker.SetLabel(formTravelersType.Title);
            // Increment stays enabled only while the age is below 17. For example, at 16 it can
            // still rise once more to 17.
            numberPicker.SetIncrementEnabled(formTravelersType.Count < 17);
            if (isHotelTravellers)
            {
                numberPicker.SetDecrementEnabled(formTravelersType.Count > 0);
            }
            else
            {
                numberPicker.SetDecrementEnabled(formTravelersType.Count > 2);
            }

            // After each change the bounds are recomputed from the picker's TravelerType. For
            // example, a hotel age rising from 16 to 17 turns increment off, and falling back to
            // 16 turns it on again.
            numberPicker.ValueChangedNew += (value, numberPickerObject, actionEnum) =>
            {
                switch (actionEnum)
                {
                    case ActionEnum.Increment:
                        if (isHotelTravellers)
                        {
                            // Matches on Id, so only the row that changed is updated, even when
                            // several child rows share a title pattern.
                            ViewModel.FormHotelTravelersTypes.ForEach(t =>
                            {
                                if (t.Id.Equals(numberPickerObject.TravelerType.Id))
                                {
                                    t.Count++;
                                }
                            });
                        }
                        else
                        {
                            ViewModel.FormFlightTravelersTypes.ForEach(t =>
                            {
                                if (t.Id.Equals(numberPickerObject.TravelerType.Id))
                                {
                                    t.Count++;
                                }
                            });
                        }

                        break;

                    case ActionEnum.Decrement:
                        if (isHotelTravellers)
                        {
                            ViewModel.FormHotelTravelersTypes.ForEach(t =>
                            {
                                if (t.Id.Equals(numberPickerObject.TravelerType.Id))
                                {
                                    t.Count--;
                                }
                            });
                        }
                        else
                        {
                            ViewModel.FormFlightTravelersTypes.ForEach(t =>
                            {
                                if (t.Id.Equals(numberPickerObject.TravelerType.Id))
                                {
                                    t.Count--;
                                }
                            });
                        }

                        break;

                    default:
                        // Any other action is only logged.
                        Log.Debug(Tag, actionEnum.ToString());
                        break;
                }

                numberPicker.SetIncrementEnabled(numberPickerObject.TravelerType.Count < 17);
                if (isHotelTravellers)
                {
                    numberPicker.SetDecrementEnabled(numberPickerObject.TravelerType.Count > 0);
                }
                else
                {
                    numberPicker.SetDecrementEnabled(numberPickerObject.TravelerType.Count > 2);
                }
            };

            if (isHotelTravellers)
            {
                LRoomTravelersContainer.AddView(numberPicker);
            }
            else
            {
                LTravelersContainer.AddView(numberPicker);
            }
        }

        /// <summary>
        /// Handler for the flight traveler pickers. It updates the matching count, keeps the
        /// child-age rows in step with the child count, then recomputes the totals, clamps infants
        /// and refreshes labels and buttons. CorrectInfantsCount calls it back with Decrement, so
        /// the handler can run recursively until infants fit.
        /// </summary>
        protected void NumberPickerFlightTravelerValueChanged(int value, NumberPickerObject id, ActionEnum actionEnum)
        {
            int travellersCount;
            switch (actionEnum)
            {
                case ActionEnum.Increment:
                    // Matching by Id means only the tapped traveler type changes.
                    ViewModel.FormFlightTravelersTypes.ForEach(t =>
                    {
                        if (t.Id.Equals(id.TravelerType.Id))
                        {
                            t.Count++;
                        }
                    });
                    // The total traveler count is recomputed after each change and pushed to the
                    // view model.
                    travellersCount = TravelerType.TravellersCount(ViewModel.FormFlightTravelersTypes);
                    ViewModel.FlightTravelersCount = travellersCount;

                    // Raising a child count adds one age row, titled with the next number. For
                    // example, two existing rows lead to "Child 3 Age".
                    if (id.TravelerType.IsChild)
                    {
                        // Age rows are counted before the new one is added, so the title number is
                        // one more than that count.
                        var childAgesCount = ViewModel.FormFlightTravelersTypes.Count(t => t.IsChildAges);
                        // Child-age rows get a random Id in 9000..89999, which the picker
                        // callbacks use to find their entry. IdTravelerType -1 marks them as age
                        // rows, and SetIncrementDecrementButtons skips them for that reason. Each
                        // row starts at age 2, the flight minimum.
                        AddChildAgesTraveler(
                            new TravelerType
                            {
                                Id = _rnd.Next(9000, 90000),
                                Count = 2,
                                IdTravelerType = TravelerType.ChildAges,
                                Title = $"Child {childAgesCount + 1} Age"
                            }, false, false);
                    }

                    break;

                case ActionEnum.Decrement:
                    // Decrement mirrors increment: the count goes down and the total is
                    // recomputed.
                    ViewModel.FormFlightTravelersTypes.ForEach(t =>
                    {
                        if (t.Id.Equals(id.TravelerType.Id))
                        {
                            t.Count--;
                        }
                    });
                    travellersCount = TravelerType.TravellersCount(ViewModel.FormFlightTravelersTypes);
                    ViewModel.FlightTravelersCount = travellersCount;

                    if (id.TravelerType.IsChild)
                    {
                        // Assumes the most recently added child-age picker is the last view in the
                        // container and the last entry in the list. Both are appended together in
                        // AddChildAgesTraveler, so they are removed together here.
                        var childrenCount = LTravelersContainer.ChildCount;
                        LTravelersContainer.RemoveViewAt(childrenCount - 1);
                        ViewModel.FormFlightTravelersTypes.RemoveAt(ViewModel.FormFlightTravelersTypes.Count - 1);
                    }

                    break;

                default:
                    Log.Debug(Tag, actionEnum.ToString());
                    break;
            }

            // Counts are taken, infants are corrected, then counts are taken again.
            // CorrectInfantsCount can change the infant total, and the label and button states
            // below must use the corrected numbers.
            CountTravelers();
            CorrectInfantsCount();
            CountTravelers();
            SetTravelersLabelText();
            SetIncrementDecrementButtons();
        }

        /// <summary>
        /// Refreshes the three cached counts from the flight list. The value-changed handler calls
        /// it before and after the infant correction.
        /// </summary>
        protected void CountTravelers()
        {
            _adultsCount = TravelerType.AdultsCount(ViewModel.FormFlightTravelersTypes);
            _seniorsCount = TravelerType.SeniorsCount(ViewModel.FormFlightTravelersTypes);
            _infantsCount = TravelerType.FlightInfantsCount(ViewModel.FormFlightTravelersTypes);
        }

        /// <summary>
        /// Laps available for infants, since each adult or senior can hold one.
        /// </summary>
        private int TotalLapsCount()
        {
            return _adultsCount + _seniorsCount;
        }

        /// <summary>
        /// True when infants outnumber the adults and seniors available to hold them.
        /// </summary>
        private bool IsNotEnoughLapsForInfants()
        {
            return TotalLapsCount() < _infantsCount;
        }

        /// <summary>
        /// Lowers infants while they exceed the laps, one step per Decrement replay. For example, 2
        /// infants with 1 adult and no seniors becomes 1 infant, and 3 infants with 1 lap takes two
        /// nested replays to reach 1.
        /// </summary>
        private void CorrectInfantsCount()
        {
            if (!IsNotEnoughLapsForInfants())
            {
                return;
            }

            // Walks the pickers from last to first. The decrement call below can remove child
            // views, and going backwards keeps the lower indexes valid.
            for (var i = LTravelersContainer.ChildCount - 1; i >= 0; i--)
            {
                if (!(LTravelersContainer.GetChildAt(i) is SafeNumberPicker numberPicker))
                {
                    continue;
                }
                if (numberPicker.GetObject().TravelerType.IsInfant)
                {
                    // Clamps the infant picker to the number of laps available (adults plus
                    // seniors), then replays it as a decrement so the view model counts and labels
                    // follow.
                    numberPicker.SetValue(TotalLapsCount());
                    NumberPickerFlightTravelerValueChanged(TotalLapsCount(), numberPicker.GetObject(), ActionEnum.Decrement);
                }
            }
        }

        /// <summary>
        /// Refreshes the enable state of every flight picker except the age rows, using the cached
        /// counts and the view model's shared flags. The rules for adults, seniors and infants
        /// below override the shared flags for those rows.
        /// </summary>
        protected void SetIncrementDecrementButtons()
        {
            for (var i = LTravelersContainer.ChildCount - 1; i >= 0; i--)
            {
                if (!(LTravelersContainer.GetChildAt(i) is SafeNumberPicker controlNumberPicker))
                {
                    continue;
                }
                // Child-age rows keep the bounds set when they were created, so the shared enable
                // flags must not override them.
                if (controlNumberPicker.GetObject().TravelerType.IdTravelerType.Equals(TravelerType.ChildAges))
                {
                    continue;
                }
                // The shared decrement flag is applied first, and the adult, senior and infant
                // checks below replace it for their rows.
                controlNumberPicker.SetDecrementEnabled(ViewModel.FlightTravelersDecrementEnabled);

                if (controlNumberPicker.GetObject().TravelerType.IsAdult)
                {
                    // With no seniors at least one adult must remain, so decrement needs two or
                    // more adults. With seniors present, adults may drop to zero.
                    var value = _seniorsCount.Equals(0) ? _adultsCount > 1 : _adultsCount > 0;
                    controlNumberPicker.SetDecrementEnabled(value);
                }

                if (controlNumberPicker.GetObject().TravelerType.IsSenior)
                {
                    // Mirrors the adult rule, so the party never ends up with neither adults nor
                    // seniors.
                    var value = _adultsCount.Equals(0) ? _seniorsCount > 1 : _seniorsCount > 0;
                    controlNumberPicker.SetDecrementEnabled(value);
                }

                // Every type except infants uses the shared increment flag.
                controlNumberPicker.SetIncrementEnabled(ViewModel.FlightTravelersIncrementEnabled);

                if (controlNumberPicker.GetObject().TravelerType.IsInfant)
                {
                    // Each infant needs a lap. With 2 adults and 1 senior, infants can rise to 3
                    // and no further.
                    controlNumberPicker.SetIncrementEnabled(_infantsCount < _adultsCount + _seniorsCount);
                    controlNumberPicker.SetDecrementEnabled(_infantsCount > 0);
                }
            }
        }

        /// <summary>
        /// Writes the traveler total, infants included, to the main travelers label. It does
        /// nothing without a view model or a traveler list.
        /// </summary>
        protected void SetTravelersLabelText()
        {
            if (ViewModel?.FormFlightTravelersTypes == null)
            {
                return;
            }
            var str = TravelerType.TravellersWithInfantsCount(ViewModel.FormFlightTravelersTypes).ToString();
            SetViewProperty(Resource.Id.txt_travelers_main, "Text", str);
        }

        /// <summary>
        /// Hotel version of the flight child-age removal. It does nothing when the room container
        /// or the view model is missing.
        /// </summary>
        protected void RemoveChildAgesTraveler()
        {
            if (LRoomTravelersContainer == null || ViewModel == null)
            {
                return;
            }
            var childrenCount = LRoomTravelersContainer.ChildCount;
            // Removes the last hotel child-age picker and its entry together, keeping both lists
            // aligned.
            LRoomTravelersContainer.RemoveViewAt(childrenCount - 1);
            ViewModel.FormHotelTravelersTypes.RemoveAt(ViewModel.FormHotelTravelersTypes.Count - 1);
        }

        /// <summary>
        /// Handler for the view model's OpenForm action. It hides every other screen and the help
        /// overlay, then shows the form.
        /// </summary>
        private void OpenForm()
        {
            HideWebViews();
            HideMyPicks();
            HideSites();
            HideHistoryQuery();
            HideDialogHelp();
            ShowForm();
        }

        /// <summary>
        /// Focuses the field, then asks the input method service to show the keyboard. It returns
        /// without action when the field or the service is missing.
        /// </summary>
        protected void ShowSoftKeyboard(EditText editText)
        {

            if (editText == null)
            {
                return;
            }
            editText.RequestFocus();
            if (!(Activity.GetSystemService("input_method") is InputMethodManager softKeyboard))
            {
                return;
            }
            // Forced display shows the keyboard even without a hardware keyboard hint.
            softKeyboard.ShowSoftInput(editText, ShowFlags.Forced);
        }

        /// <summary>
        /// Tints the Plus icon and its label with the colour ViewHelper gives for ButtonPlusState.
        /// It runs again whenever that property changes.
        /// </summary>
        private void ChangeButtonStatePlus()
        {
            if (ViewModel == null)
            {
                return;
            }
            var drawableStatePlus = ViewHelper.ColorByState(ViewModel.ButtonPlusState);
            _ivBottomMenuPlus?.SetColorFilter(drawableStatePlus);
            InflatedView.FindViewById<TextView>(Resource.Id.txt_bottom_menu_plus)?.SetTextColor(drawableStatePlus);
        }

        /// <summary>
        /// Same as ChangeButtonStatePlus, but for the MyPicks icon and label, driven by
        /// ButtonMyPicksState.
        /// </summary>
        private void ChangeButtonStateMyPicks()
        {
            if (ViewModel == null)
            {
                return;
            }
            var drawableStateMyPicks = ViewHelper.ColorByState(ViewModel.ButtonMyPicksState);
            SetColorsBtnResults(drawableStateMyPicks);
        }

        private void SetColorsBtnResults(Color color)
        {
            _ivBottomMenuMyPicks?.SetColorFilter(color);
            InflatedView.FindViewById<TextView>(Resource.Id.txt_bottom_menu_my_picks)?.SetTextColor(color);
        }

        /// <summary>
        /// Colours the bottom menu from the chosen skin. It uses the default colour resource when
        /// no skin is set or the skin id has no entry, and the parsed colour string otherwise.
        /// </summary>
        private void SetBottomMenu()
        {
            var bottomMenu = InflatedView.FindViewById(Resource.Id.container_bottom_menu);
            if (Settings.BackgroundColorId == (int)SkinsEnum.None)
            {
                bottomMenu?.SetBackgroundResource(Resource.Color.BottomMenu);
                return;
            }
            // When no skin matches, FirstOrDefault returns a default pair with a null Value, which
            // falls back to the default resource.
            var color = Constants.SkinColors.FirstOrDefault(s => s.Key == Settings.BackgroundColorId);
            if (!string.IsNullOrEmpty(color.Value))
            {
                bottomMenu?.SetBackgroundColor(Color.ParseColor(color.Value));
            }
            else
            {
                bottomMenu?.SetBackgroundResource(Resource.Color.BottomMenu);
            }
        }

        /// <summary>
        /// Only defers to the base class.
        /// </summary>
        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        /// <summary>
        /// Builds the screen in a fixed order: the base class inflates the layout, then come the
        /// slide menu, form container, subclass layouts, control lookups, control setup and
        /// bindings. InitControls must run before InitControlProperties, which pads the containers
        /// and sets the filter on the looked-up search field.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            InitSlidingMenu();
            LFormContainer = view.FindViewById<LinearLayout>(Resource.Id.container_form);
            InflateLayouts();
            InitControls();
            InitControlProperties();
            InitBindings();
            
            SetBottomMenu();
            AddHistroyItem();
            return view;
        }

        /// <summary>
        /// Adds one history entry to both MenuItems and the drawer, keeping the two at matching
        /// indexes for HideForm. OnCreateView adds it once, and ShowForm adds it again only if
        /// HideForm removed it.
        /// </summary>
        private  void AddHistroyItem()
        {
            var histroyItem = new Menu
            {
                Title = ViewModel.HistoryQuery,
                Command = ViewModel.HistoryQueryPlagin
            };
            MenuItems.Add(histroyItem);
            AddMenuItem(histroyItem);
        }

        /// <summary>
        /// Detaches everything OnResume attaches, so repeated pause and resume cycles do not stack
        /// duplicate handlers or callbacks.
        /// </summary>
        public override void OnPause()
        {
            UnsetEventHandlers();
            if (ViewModel != null)
            {
                // Assigning null drops every subscriber at once, including the ones OnResume added
                // with +=.
                ViewModel.OpenSelectSites = null;
                ViewModel.OpenMyPicks = null;
                ViewModel.OpenHistoryAction = null;
                ViewModel.RestoreQueryAction = null;
                ViewModel.OpenWebViews = null;
                ViewModel.OpenForm = null;
                ViewModel.ClearMyPicks = null;
                ViewModel.NewSiteSearch = null;
                // Removal uses the same method group as OnResume, so exactly one subscription is
                // taken off.
                ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
                // The view model is told it disappeared and saves its state only after all
                // callbacks are detached.
                ViewModel.ViewDisappear();
                ViewModel.SaveState();
            }
            base.OnPause();
        }

        public override void OnResume()
        {
            // Resets the Go button and the loading state on every resume, since a previous run may
            // have left it disabled.
            base.OnResume();
            SetViewProperty(Resource.Id.btn_go, "Background", ContextCompat.GetDrawable(Activity, Resource.Drawable.myAbout));
            SetViewProperty(Resource.Id.btn_go, "Enabled", true);
            if (ViewModel != null)
            {
                ViewModel.Loading = false;
                ViewModel.GoButtonEnabled = true;
                // The actions were nulled in OnPause, so += leaves exactly one handler of each
                // after every resume.
                ViewModel.OpenSelectSites += OpenAddSite;
                ViewModel.OpenMyPicks += OpenResults;
                ViewModel.OpenHistoryAction += OpenHistoryAction;
                ViewModel.RestoreQueryAction += RestoreQueryAction;
                ViewModel.OpenWebViews += OpenWebViews;
                ViewModel.OpenForm += OpenForm;
                ViewModel.ClearMyPicks += ClearMyPicks;
                ViewModel.NewSiteSearch += NewSiteSearch;
                ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
                // InitFormParams and ViewAppear run after the subscriptions, so the property
                // changes they raise reach ViewModelOnPropertyChanged.
                ViewModel.InitFormParams();
                ViewModel.ViewAppear();
            }
            // The remaining steps run even without a view model: button tints, handlers, the
            // initial navigation and the clear button state.
            InitControlPropertiesFromViewModel();
            SetEventHandlers();
            PerformInitialActions();
            SwitchVisibilityBtnSearchClear();
        }

        /// <summary>
        /// By default a restored query only refreshes the bottom-button tints. Subclasses can
        /// override it to reload their own fields.
        /// </summary>
        protected virtual void RestoreQueryAction()
        {
            InitControlPropertiesFromViewModel();
        }

        /// <summary>
        /// ClearOnCloseView runs after the base stop. The default does nothing.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            ClearOnCloseView();
        }

        protected virtual void ClearOnCloseView()
        {
        }

        /// <summary>
        /// OpenForm and OpenAddSite call this before showing their screen. The default has no web
        /// views to hide.
        /// </summary>
        protected virtual void HideWebViews()
        {
        }

        /// <summary>
        /// Called from OnCreateView before InitControls, so any layouts a subclass adds exist by
        /// the time controls are looked up.
        /// </summary>
        protected virtual void InflateLayouts()
        {
        }

        /// <summary>
        /// Looks up each shared control once. Each RecyclerView gets a vertical LinearLayoutManager
        /// and a fixed size, so adapter changes do not force the list itself to be measured again.
        /// </summary>
        protected virtual void InitControls()
        {
            _containerPersistentQuery = InflatedView.FindViewById<LinearLayout>(Resource.Id.container_persistent_search);
            _editSearch = InflatedView.FindViewById<EditText>(Resource.Id.edit_search);
            _ivBottomMenuMyPicks = InflatedView.FindViewById<ImageView>(Resource.Id.img_bottom_menu_my_picks);
            _ivBottomMenuPlus = InflatedView.FindViewById<ImageView>(Resource.Id.img_bottom_menu_plus);
            _rvResults = InflatedView.FindViewById<RecyclerView>(Resource.Id.rv_foundSites);
            _rvResults.HasFixedSize = true;
            _rvResults.SetLayoutManager(new LinearLayoutManager(Activity));

            _rvSites = InflatedView.FindViewById<SafeRecyclerView>(Resource.Id.rv_settings_sites);
            _rvSites.HasFixedSize = true;
            _rvSites.SetLayoutManager(new LinearLayoutManager(Activity));

            _rvHistory = InflatedView.FindViewById<RecyclerView>(Resource.Id.rv_history_result);
            _rvHistory.HasFixedSize = true;
            _rvHistory.SetLayoutManager(new LinearLayoutManager(Activity));

            _bntCancelRequest = InflatedView.FindViewById<Button>(Resource.Id.btn_cancel_request);
            _lBottomMenuMyPicksContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.container_bottom_menu_my_picks);
            _lBottomMenuPlusContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.container_bottom_menu_plus);
            _lRecentSitesContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.container_recent_sites);
            _lHistoryQueryContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.container_history_result);
            ContainerCalendar = InflatedView.FindViewById<LinearLayout>(Resource.Id.container_calendar);
        }

        protected virtual void InitControlProperties()
        {
            // Padding comes first, then the texts from the view model.
            AdjustFormPadding();
            if (ViewModel != null)
            {
                SetViewProperty(Resource.Id.txt_search, "Text", ViewModel.TextSearch);
                SetViewProperty(Resource.Id.txt_site_not_found, "Text", ViewModel.TextNoSitesFound);
                SetViewProperty(Resource.Id.btn_go, "Text", ViewModel.TextGo);
            }

            // Limits the site filter text to 30 characters.
            _editSearch?.SetFilters(new IInputFilter[] {new InputFilterLengthFilter(30)});
        }

        /// <summary>
        /// Refreshes the state that can differ between resumes, which is the tint of the Plus and
        /// MyPicks buttons.
        /// </summary>
        protected virtual void InitControlPropertiesFromViewModel()
        {
            ChangeButtonStatePlus();
            ChangeButtonStateMyPicks();
        }

        /// <summary>
        /// Empty by default. It is the last setup hook called in OnCreateView.
        /// </summary>
        protected virtual void InitBindings()
        {
        }

        /// <summary>
        /// Attaches every click and text handler. Each pair added here has a matching removal in
        /// UnsetEventHandlers.
        /// </summary>
        protected virtual void SetEventHandlers()
        {
            SetClickEventHandler(Resource.Id.btn_search, OnClickBtnSearch);
            SetClickEventHandler(Resource.Id.btn_search_clear, OnClickBtnSearchClear);
            SetClickEventHandler(Resource.Id.img_home, OnClickHome);
            SetClickEventHandler(Resource.Id.img_bottom_left, OnClickPlugin);
            SetClickEventHandler(Resource.Id.img_share, OnClickShare);
            SetClickEventHandler(Resource.Id.btn_question, OpenDialog);
            SetClickEventHandler(Resource.Id.container_calendar, OnClickContainerCalendar);
            SetClickEventHandler(_bntCancelRequest, OnClickBtnCancelRequest);
            SetClickEventHandler(_lBottomMenuMyPicksContainer, OnClickMyPicks);
            SetClickEventHandler(_lBottomMenuPlusContainer, OnClickPlus);
            SetClickEventHandler(Resource.Id.imgAlert, OnClickImgAlert);
            // Tapping the dimmed area of the alert overlay closes it. The panel itself is
            // clickable and keeps its own taps.
            SetClickEventHandler(_containerPersistentQuery, OnClickContainerPersistentQuery);
            ViewHelper.SetTextChangedEventHandler(_editSearch, OnTextChangedEditSearch);
            SetClickEventHandler(Resource.Id.btn_go, OnClickBntGoForm);
            SetClickEventHandler(Resource.Id.btn_dont_show_again, OnClickDontShowContainer);
            SetClickEventHandler(Resource.Id.containerMainForm, OnClickMainContainer);
            // Taps on the main form or on the help backdrop hide the help. The centre box has an
            // empty handler, so taps inside the dialog do not close it.
            SetClickEventHandler(Resource.Id.containerDialogHelp, OnClickMainContainer);
            SetClickEventHandler(Resource.Id.containerDialogHelpCenter, OnClickCenterContainer);
            SetClickEventHandler(_lRecentSitesContainer, OnClickResultsContainer);
            SetClickEventHandler(_lHistoryQueryContainer, OnClickHistoryQueryContainer);
        }

        /// <summary>
        /// Same pairs and method groups as SetEventHandlers, so each removal finds its
        /// subscription.
        /// </summary>
        protected virtual void UnsetEventHandlers()
        {
            UnsetClickEventHandler(Resource.Id.btn_search, OnClickBtnSearch);
            UnsetClickEventHandler(Resource.Id.btn_search_clear, OnClickBtnSearchClear);
            UnsetClickEventHandler(Resource.Id.img_home, OnClickHome);
            UnsetClickEventHandler(Resource.Id.img_bottom_left, OnClickPlugin);
            UnsetClickEventHandler(Resource.Id.img_share, OnClickShare);
            UnsetClickEventHandler(Resource.Id.btn_question, OpenDialog);
            UnsetClickEventHandler(Resource.Id.container_calendar, OnClickContainerCalendar);
            UnsetClickEventHandler(_bntCancelRequest, OnClickBtnCancelRequest);
            UnsetClickEventHandler(_lBottomMenuMyPicksContainer, OnClickMyPicks);
            UnsetClickEventHandler(_lBottomMenuPlusContainer, OnClickPlus);
            UnsetClickEventHandler(Resource.Id.imgAlert, OnClickImgAlert);
            UnsetClickEventHandler(_containerPersistentQuery, OnClickContainerPersistentQuery);
            ViewHelper.UnsetTextChangedEventHandler(_editSearch, OnTextChangedEditSearch);
            UnsetClickEventHandler(Resource.Id.btn_go, OnClickBntGoForm);
            UnsetClickEventHandler(Resource.Id.btn_dont_show_again, OnClickDontShowContainer);
            UnsetClickEventHandler(Resource.Id.containerMainForm, OnClickMainContainer);
            UnsetClickEventHandler(Resource.Id.containerDialogHelp, OnClickMainContainer);
            UnsetClickEventHandler(Resource.Id.containerDialogHelpCenter, OnClickCenterContainer);
            UnsetClickEventHandler(_lRecentSitesContainer, OnClickResultsContainer);
            UnsetClickEventHandler(_lHistoryQueryContainer, OnClickHistoryQueryContainer);
        }

        protected virtual void PerformInitialActions()
        {
            if (ViewModel != null)
            {
                // After a process restore, the view model rebuilds navigation itself, and the flag
                // is cleared so this runs only once.
                if (AppFenrolix.Restored)
                {
                    ViewModel.NavigateOnRestore();
                    AppFenrolix.Restored = false;
                }
                else
                {
                    // When the navigation list is empty, the index is -1 and ElementAtOrDefault
                    // returns null, so nothing is reopened.
                    var index = ViewModel.NavigationObjects.Count - 1;
                    var lastNavigationObject = ViewModel.NavigationObjects?.ElementAtOrDefault(index);
                    if (lastNavigationObject != null)
                    {
                        ViewModel.ChangeBottomMenuButtonsState();
                        // The last navigation entry decides what reopens. A web-view entry reopens
                        // the web views, with the left one full screen unless two browsers are
                        // open, and a sites entry reopens the site picker.
                        if (ViewModel.NavigationObjects[index].NavigationType.Equals(Navigation.FormWebViews))
                        {
                            OpenWebViews(!TwoBrowsersOpened());
                        }
                        if (ViewModel.NavigationObjects[index].NavigationType.Equals(Navigation.FormSites))
                        {
                            OpenAddSite();
                        }
                    }
                }
            }

            // The price-alert bell is shown only for FormModeId 1.
            if (ViewModel?.FormModeId == (int)FormMode.Flight)
            {
                SetViewProperty(Resource.Id.imgAlert, "Visibility", ViewStates.Visible);
                SwitchImgAlertState();
            }
        }

        /// <summary>
        /// Can be overridden. The default false makes PerformInitialActions ask OpenWebViews for a
        /// full-screen left view.
        /// </summary>
        protected virtual bool TwoBrowsersOpened()
        {
            return false;
        }

        /// <summary>
        /// The default false lets Plus and MyPicks taps go ahead after their 100 ms wait.
        /// </summary>
        protected virtual bool ClickedWebTwoButton()
        {
            return false;
        }

        /// <summary>
        /// The base version only hides the keyboard. Subclasses can override it to show their web
        /// views.
        /// </summary>
        protected virtual void OpenWebViews(bool leftFullScreen)
        {
            HideSoftKeyboard();
        }

        /// <summary>
        /// ViewOnTouch calls this after a short tap. The default does nothing.
        /// </summary>
        protected virtual void CheckNeedHideSoftKeyboard(MotionEvent ev)
        {
        }

        /// <summary>
        /// Maps view model property names to view updates. Names are compared as plain strings, so
        /// a renamed property stops updating its view without any error.
        /// </summary>
        protected virtual void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName.Equals("CancelRequestButtonEnable"))
            {
                // While cancelling is disabled the cancel button is Gone, which frees its space.
                ViewHelper.Visibility(_bntCancelRequest, ViewModel.CancelRequestButtonEnable ? ViewStates.Visible : ViewStates.Gone);
            }
            if (args.PropertyName.Equals("HasNewForm"))
            {
                // A new form clears the recent marks on the sites list.
                _sitesRecyclerAdapter?.UpdateObjectsByRecent(new List<int>());
            }
            if (args.PropertyName.Equals("ButtonPlusState"))
            {
                ChangeButtonStatePlus();
            }
            if (args.PropertyName.Equals("ButtonMyPicksState"))
            {
                ChangeButtonStateMyPicks();
            }
            if (args.PropertyName.Equals("GoButtonEnabled") && ViewModel != null)
            {
                // The Go button's background and enabled state both follow GoButtonEnabled.
                SetViewProperty(Resource.Id.btn_go, "Background", ContextCompat.GetDrawable(Activity, ViewModel.GoButtonEnabled ? Resource.Drawable.myAbout : Resource.Drawable.myAboutDisaled));
                SetViewProperty(Resource.Id.btn_go, "Enabled", ViewModel.GoButtonEnabled);
            }
            if (args.PropertyName.Equals("CanTouchView") && ViewModel != null)
            {
                // CanTouchView goes straight to MainActivity's touch lock.
                ChangeTouchable(ViewModel.CanTouchView);
            }
        }

        /// <summary>
        /// Result row click: it stores the form hash and the site, then runs GoNextMyPicksCommand.
        /// </summary>
        private void OnItemClickResults(int id, bool isVisited, int formHash)
        {
            if (ViewModel == null)
            {
                return;
            }
            ViewModel.CurrentFormHash = formHash;
            // A single picked result becomes the only site id to search.
            ViewModel.FormIdSettingsSite = id;
            ViewModel.SearchSiteIds = new List<int> {id};
            // Navigation commands run on the UI thread.
            Activity.RunOnUiThread(() =>
            {
                ViewModel.GoNextMyPicksCommand.Execute(null);
            });
        }

        private void OnItemClickHistory(int id, bool isVisited, int formHash)
        {
            if (ViewModel == null)
            {
                return;
            }

            // History is hidden first, so the list does not cover the restored form.
            HideHistoryQuery();
            // A missing search yields a null state, which is passed on to RestoreQuery as is.
            var state = RecentSitesStore.Search(id)?.State;
            // Navigates back before restoring, so the restored query lands on the form.
            ViewModel.GoBackExecute();
            ViewModel.RestoreQuery(state);
        }

        /// <summary>
        /// Site row click: it selects the site, records a first visit, then runs GoNextCommand on
        /// the UI thread.
        /// </summary>
        private void OnItemClickSites(int id, bool isVisited, int formHash)
        {
            if (ViewModel == null)
            {
                return;
            }
            ViewModel.FormIdSettingsSite = id;
            // Unvisited sites are recorded and may prompt the rate dialog before navigating.
            if (!isVisited)
            {
                ViewModel.SetFormIdSettingsSite(id);
                ViewModel.CheckOpenRateView();
            }
            Activity.RunOnUiThread(() =>
            {
                ViewModel.GoNextCommand.Execute(null);
            });

        }

        /// <summary>
        /// Refilters the sites list as the user types and shows or hides the clear button.
        /// </summary>
        private void OnTextChangedEditSearch(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            var btnSiteSearch = InflatedView.FindViewById(Resource.Id.container_site_search);
            if (btnSiteSearch != null)
            {
                // Typing is ignored while the site search box is hidden, so filtering happens only
                // on the sites screen.
                if (btnSiteSearch.Visibility.Equals(ViewStates.Gone))
                {
                    return;
                }
            }
            FilterSearch(_editSearch.Text);
            SwitchVisibilityBtnSearchClear();
        }

        /// <summary>
        /// Empty handler, so taps on the calendar host cause no action here.
        /// </summary>
        private static void OnClickContainerCalendar(object o, EventArgs eventArgs)
        {
        }

        private void OnClickContainerPersistentQuery(object o, EventArgs eventArgs)
        {
            DismissContainerPersistentQuery();
        }

        /// <summary>
        /// Bell tap: the alert overlay is made visible, then its contents are built.
        /// </summary>
        private void OnClickImgAlert(object sender, EventArgs eventArgs)
        {
            ViewHelper.Visibility(_containerPersistentQuery, ViewStates.Visible);
            RedrawPersistentQuery();
        }

        private void OnClickBntGoForm(object sender, EventArgs eventArgs)
        {
            // Go is queued through ActionQueue, and the help view is requested for the sites
            // screen that follows.
            ActionQueue.AddAndExecute(() =>
            {
                ViewModel.ShowHelpView = true;
                ViewModel?.GoCommand.Execute(null);
            });
            
        }

        /// <summary>
        /// The search button applies the current text once. Typing already filters through
        /// OnTextChangedEditSearch.
        /// </summary>
        private void OnClickBtnSearch(object sender, EventArgs eventArgs)
        {
            FilterSearch(_editSearch.Text);
        }

        private void OnClickBtnSearchClear(object sender, EventArgs eventArgs)
        {
            // Setting the text raises the text-changed handler. On the sites screen that handler
            // refilters the list and hides the clear button.
            _editSearch.Text = string.Empty;
        }

        /// <summary>
        /// Cancels the view model's pending request through its token source.
        /// </summary>
        private void OnClickBtnCancelRequest(object sender, EventArgs e)
        {
            ViewModel.CancellationTokenSourceCancel();
        }

        /// <summary>
        /// A tap on the results backdrop acts like the system Back button.
        /// </summary>
        private void OnClickResultsContainer(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }
        
        private void OnClickHistoryQueryContainer(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Queued through ActionQueue: it closes the keyboard, the help and the loading icon, then
        /// lets the view model handle the right-hand button. A true result also triggers Back.
        /// </summary>
        private void OnClickPlugin(object sender, EventArgs e)
        {
            ActionQueue.AddAndExecute(() =>
            {
                HideSoftKeyboard();
                HideDialogHelp();
                SwitchWebLoadingIcon(false, ModeBoth);
                if (ViewModel != null)
                {
                    if (ViewModel.RightNavigationButtonAction())
                    {
                        Activity.OnBackPressed();
                    }
                }
            });
        }

        private void OnClickPlus(object o, EventArgs eventArgs)
        {
            if (ViewModel == null)
            {
                return;
            }
            ActionQueue.AddAndExecute(() =>
            {
                // The async lambda is started on the UI thread, so the calls after the delay run
                // there as well.
                Activity.RunOnUiThread(async () =>
                {
                    // Waits 100 ms before checking ClickedWebTwoButton, so a tap on the web
                    // control can register first and take precedence.
                    await Task.Delay(100);
                    if (ClickedWebTwoButton())
                    {
                        return;
                    }
                    ViewModel.ShowHelpView = false;
                    HideSoftKeyboard();
                    HideDialogHelp();
                    if (ViewModel.ButtonPlusEnabled)
                    {
                        ViewModel.PlusCommand.Execute(null);
                    }
                });
            });
        }

        /// <summary>
        /// Home: the view model's right-button action runs first and its result is ignored, then
        /// HomeViewModel is shown.
        /// </summary>
        private void OnClickHome(object sender, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                HideSoftKeyboard();
                if (ViewModel != null)
                {
                    ViewModel.RightNavigationButtonAction();
                    ViewModel.ShowMvxViewModel<HomeViewModel>();
                }
            });
        }

        private void OnClickMyPicks(object o, EventArgs eventArgs)
        {
            if (ViewModel == null)
            {
                return;
            }
            ActionQueue.AddAndExecute(() =>
            {
                Activity.RunOnUiThread(async () =>
                {
                    // Same 100 ms wait and web-button check as OnClickPlus.
                    await Task.Delay(100);
                    if (ClickedWebTwoButton())
                    {
                        return;
                    }
                    HideSoftKeyboard();
                    HideDialogHelp();
                    if (ViewModel.ButtonMyPicksEnabled)
                    {
                        ViewModel.MyPicksCommand.Execute(null);
                    }
                });
            });
        }

        /// <summary>
        /// MainActivity performs the share. With any other host the tap only hides the keyboard and
        /// the help.
        /// </summary>
        private void OnClickShare(object sender, EventArgs eventArgs)
        {
            HideSoftKeyboard();
            HideDialogHelp();
            if (Activity is MainActivity activity)
            {
                activity.Share();
            }
        }

        /// <summary>
        /// Invisible keeps the overlay's space in the layout. AdjustFormPadding checks for Visible
        /// to decide whether to reposition it.
        /// </summary>
        protected override void HideDialogHelp()
        {
            ViewHelper.SetViewProperty(Resource.Id.containerDialogHelp, InflatedView, "Visibility", ViewStates.Invisible);
        }

        protected void ShowDialogHelp()
        {
            ViewHelper.SetViewProperty(Resource.Id.containerDialogHelp, InflatedView, "Visibility", ViewStates.Visible);
        }

        /// <summary>
        /// Positions the help box according to HelpDialogInitialized. The add-site help is centred
        /// horizontally with a top margin that depends on orientation, and the browser help is
        /// pinned top-left below the control strip.
        /// </summary>
        private void AdjustDialogCenterContainer()
        {
            if (InflatedView.FindViewById(Resource.Id.containerDialogHelpCenter) is LinearLayout containerHelpCenter
                && containerHelpCenter.LayoutParameters is RelativeLayout.LayoutParams layoutParamsHelpCenter)
            {
                if (HelpDialogInitialized.Equals(HelpDialogAddSite))
                {
                    layoutParamsHelpCenter.AddRule(LayoutRules.CenterHorizontal);
                    // Portrait, or landscape on a tablet, puts the dialog a quarter of the screen
                    // height down. For example, 1920 px / 4 = 480 px. Landscape phones place it at
                    // the top.
                    if (AppFenrolix.CurrentOrientation.Equals(ResOrientation.Portrait))
                    {
                        var displayMetrics = Resources.DisplayMetrics;
                        layoutParamsHelpCenter.TopMargin = displayMetrics.HeightPixels / 4;
                    }
                    else
                    {
                        if (Application.Context.Resources.GetBoolean(Resource.Boolean.isTablet))
                        {
                            var displayMetrics = Resources.DisplayMetrics;
                            layoutParamsHelpCenter.TopMargin = displayMetrics.HeightPixels / 4;
                        }
                        else
                        {
                            layoutParamsHelpCenter.TopMargin = 0;
                        }
                    }
                }
                else
                {
                    if (HelpDialogInitialized.Equals(HelpDialogTwoBrowser))
                    {
                        // The browser help sits just below the upper-left control strip, with a 10
                        // px gap.
                        layoutParamsHelpCenter.TopMargin = Resources.GetDimensionPixelSize(Resource.Dimension.containerMainForm_left_upper_height) + 10;
                        (InflatedView.FindViewById(Resource.Id.containerDialogHelp) as RelativeLayout)?.SetPadding(10, 0, 10, 0);
                        layoutParamsHelpCenter.AddRule(LayoutRules.AlignParentLeft);
                        layoutParamsHelpCenter.AddRule(LayoutRules.AlignParentTop);
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the shared help overlay as the add-site help: margins, texts, and the checkbox
        /// tied to Settings.DontShowAgain. ShowSites calls it before ShowDialogHelp.
        /// </summary>
        private void InitDialogAddSiteHelp()
        {
            HelpDialogInitialized = HelpDialogAddSite;
            AdjustDialogCenterContainer();
            SetViewPropertyText(Resource.Id.txt_dont_show_again, ViewModel.DontShowThisAgain);
            SetViewPropertyText(Resource.Id.txt_help, ViewModel.PickSiteSearch);
            var dontShowIt = InflatedView.FindViewById<CheckBox>(Resource.Id.cb_dont_show_again);
            // Both handlers are removed before Checked is assigned. This keeps the initial value
            // from being written back to either setting, and leaves the shared checkbox tied to
            // only one setting at a time.
            dontShowIt.CheckedChange -= CheckBoxDontShowOnCheckedChange;
            dontShowIt.CheckedChange -= CheckBoxDontShowBrowserPopupOnCheckedChange;
            dontShowIt.Checked = Settings.DontShowAgain;
            dontShowIt.CheckedChange += CheckBoxDontShowOnCheckedChange;
        }

        /// <summary>
        /// Writes the checkbox state straight to DontShowAgain, which ShowSites checks before
        /// showing the help.
        /// </summary>
        private static void CheckBoxDontShowOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            Settings.DontShowAgain = checkedChangeEventArgs.IsChecked;
        }

        /// <summary>
        /// Browser-popup version of the help setup, protected for subclasses. It lays out the box,
        /// fills the texts and binds the checkbox, but does not show the overlay.
        /// </summary>
        protected void InitDialogBrowserPopup()
        {
            HelpDialogInitialized = HelpDialogTwoBrowser;
            AdjustDialogCenterContainer();
            SetViewPropertyText(Resource.Id.txt_dont_show_again, ViewModel.DontShowThisAgain);
            SetViewPropertyText(Resource.Id.txt_help, "Use controls above or at bottom of the\nscreen to change what you're seeing.");
            var dontShowIt = InflatedView.FindViewById<CheckBox>(Resource.Id.cb_dont_show_again);
            // Same detach-then-set order as the add-site dialog, this time bound to the browser
            // popup setting.
            dontShowIt.CheckedChange -= CheckBoxDontShowOnCheckedChange;
            dontShowIt.CheckedChange -= CheckBoxDontShowBrowserPopupOnCheckedChange;
            dontShowIt.Checked = Settings.DontShowBrowserPopup;
            dontShowIt.CheckedChange += CheckBoxDontShowBrowserPopupOnCheckedChange;
        }

        private static void CheckBoxDontShowBrowserPopupOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            Settings.DontShowBrowserPopup = checkedChangeEventArgs.IsChecked;
        }

        /// <summary>
        /// Tapping the label row toggles the checkbox. That fires whichever handler is attached and
        /// so updates the matching setting.
        /// </summary>
        private void OnClickDontShowContainer(object sender, EventArgs e)
        {
            var dontShowIt = InflatedView.FindViewById<CheckBox>(Resource.Id.cb_dont_show_again);
            dontShowIt.Checked = !dontShowIt.Checked;
        }

        private void OnClickMainContainer(object sender, EventArgs e)
        {
            HideDialogHelp();
        }

        private static void OnClickCenterContainer(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes overlays one at a time in the order help, calendar, price alerts, returning false
        /// after each. Only when none is open does back reach the view model.
        /// </summary>
        public override bool HandleBack()
        {
            // When base.HandleBack returns false, nothing is closed and false is returned.
            if (base.HandleBack())
            {
                if (InflatedView.FindViewById<RelativeLayout>(Resource.Id.containerDialogHelp).Visibility.Equals(ViewStates.Visible))
                {
                    HideDialogHelp();
                    return false;
                }
                if (ContainerCalendar.Visibility.Equals(ViewStates.Visible))
                {
                    DismissContainerCalendar();
                    return false;
                }
                if (_containerPersistentQuery.Visibility.Equals(ViewStates.Visible))
                {
                    DismissContainerPersistentQuery();
                    return false;
                }
                // With no overlay open, the result of the view model's GoBackExecute becomes the
                // result.
                return ViewModel.GoBackExecute();
            }
            return false;
        }

        protected override void HideSoftKeyboard()
        {
            if (!(Activity.GetSystemService("input_method") is InputMethodManager imm))
            {
                return;
            }
            // Nothing is hidden when no view has focus. Otherwise focus moves to the main
            // container after hiding, so the field does not reopen the keyboard.
            var view = Activity.CurrentFocus;
            if (view == null)
            {
                return;
            }
            imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
            var innerContainer = InflatedView.FindViewById(Resource.Id.container_main) as LinearLayout;
            innerContainer?.RequestFocus();
        }

        /// <summary>
        /// Handles each touch passed in by the host. A Down stores the time, and an Up soon after
        /// counts as a tap that closes overlays touched outside their content and may hide the
        /// keyboard. Other actions, such as Move, are ignored.
        /// </summary>
        public override void ViewOnTouch(MotionEvent ev)
        {
            if (ev.Action.Equals(MotionEventActions.Down))
            {
                // Records the press time in milliseconds since the Unix epoch, to time the tap
                // against the release.
                _touchEventClickTime = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            }
            else
            {
                if (ev.Action.Equals(MotionEventActions.Up))
                {
                    var clickDuration = ViewConfiguration.TapTimeout * 2;
                    // A release counts as a tap only within twice the system tap timeout. With a
                    // 100 ms timeout, for example, the limit is 200 ms. Longer touches leave the
                    // overlays open.
                    if (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds - _touchEventClickTime < clickDuration)
                    {
                        // An overlay closes only for a tap outside its first child, such as the
                        // panel that RedrawPersistentQuery adds. Taps inside that child keep it
                        // open.
                        if (ContainerCalendar != null
                            && ContainerCalendar.Visibility.Equals(ViewStates.Visible)
                            && !ViewHelper.CheckIfViewIsTouched(ContainerCalendar.GetChildAt(0), ev))
                        {
                            DismissContainerCalendar();
                        }
                        if (_containerPersistentQuery != null
                            && _containerPersistentQuery.Visibility.Equals(ViewStates.Visible)
                            && !ViewHelper.CheckIfViewIsTouched(_containerPersistentQuery.GetChildAt(0), ev))
                        {
                            DismissContainerPersistentQuery();
                        }
                        CheckNeedHideSoftKeyboard(ev);
                    }
                }
            }
        }

        /// <summary>
        /// IsOrientationChanged is read only after OrientationChanged has been given the new
        /// orientation.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            OrientationChanged(newConfig.Orientation);
            // Overlay dismissal and re-padding run only when the orientation actually changed.
            if (IsOrientationChanged)
            {
                // The calendar is closed rather than re-laid out for the new orientation.
                DismissContainerCalendar();
                AdjustFormPadding();
            }

            // The base handler runs after the overlay and padding updates.
            base.OnConfigurationChanged(newConfig);
        }
    }
}

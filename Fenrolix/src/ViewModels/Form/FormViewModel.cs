using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.EventArguments;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.Response;
using Fenrolix.Models.Search;
using Fenrolix.Resources;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.SiteStores;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Rate;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// What every search form shares: its screen stack, the search (sites from the backend, the
    /// chosen site saved as a recent search), cancellation, saved state and date limits. Each
    /// form's view model gives its fields, checks, state and request.
    /// </summary>
    public abstract class FormViewModel : FormViewModelCommands
    {
        /// <summary>
        /// After this many newly opened sites the rating is asked for.
        /// </summary>
        public const int SitesSelectCountToRate = 3;

        internal static readonly Dictionary<int, string> SavedStates = new Dictionary<int, string>();

        private CancellationTokenSource _tokenSource;
        private bool _cancelRequestButtonEnable;
        private bool _formParamsInitialized;

        protected FormViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        public bool CancelRequestButtonEnable
        {
            get { return _cancelRequestButtonEnable; }
            set { SetProperty(ref _cancelRequestButtonEnable, value); }
        }

        public EventHandler<FormParamsUpdatedEventArgs> OnFormParamsUpdated { get; set; }

        public string HistoryQuery => "History";
        public string TextDeparture => "Departure";
        public string TextReturn => "Return";

        protected abstract BaseStartSettingsStore StartSettingsStore { get; }

        /// <summary>
        /// Whether the fields would pass CheckFields; it enables the Plus button. A form whose
        /// CheckFields changes its fields checks without it.
        /// </summary>
        protected virtual bool IsFormValid => string.IsNullOrEmpty(CheckFields());

        /// <summary>
        /// The recent search's title, as history and price alerts show it.
        /// </summary>
        protected abstract string SearchName { get; }

        /// <summary>
        /// Sets the form's fields from its start settings and today's date.
        /// </summary>
        protected abstract void InitFormDefaults();

        protected abstract void RestoreState(string state);

        /// <summary>
        /// The form's search request; RoomTravelers is set for the site filters.
        /// </summary>
        protected abstract BaseSearchRequestData CreateSearchRequestData();

        /// <summary>
        /// Sets the form up the first time its view appears: the defaults, then the state it was
        /// left in.
        /// </summary>
        public void InitFormParams()
        {
            if (_formParamsInitialized)
                return;

            _formParamsInitialized = true;
            NavigationObjects = new List<NavigationObject> { new NavigationObject { NavigationType = Navigation.Form } };
            InitFormDefaults();
            if (SavedStates.TryGetValue(FormModeId, out var state))
                RestoreQuery(state);
            OnFormParamsUpdated?.Invoke(this, new FormParamsUpdatedEventArgs());
        }

        public virtual void ViewAppear()
        {
            ChangeBottomMenuButtonsState();
        }

        public void ViewDisappear()
        {
            CancellationTokenSourceCancel();
        }

        /// <summary>
        /// Keeps the form as it is now, to be restored when the form opens again.
        /// </summary>
        public void SaveState()
        {
            SavedStates[FormModeId] = SerializedForm;
        }

        public void RestoreQuery(string state)
        {
            if (string.IsNullOrEmpty(state))
                return;

            RestoringFromState = true;
            try
            {
                RestoreState(state);
            }
            finally
            {
                RestoringFromState = false;
            }

            ChangeBottomMenuButtonsState();
            RestoreQueryAction?.Invoke();
        }

        /// <summary>
        /// Shows again the screen that was on top when the app was restored.
        /// </summary>
        public void NavigateOnRestore()
        {
            InvokeNavigationObject(NavigationObjects.Count - 1);
        }

        public void OverrideNavigationSearchSiteIds(List<int> ids)
        {
            var top = NavigationObjects.LastOrDefault(n => n.NavigationType == Navigation.FormWebViews);
            if (top != null)
                top.SearchSiteIds = ids;
        }

        /// <summary>
        /// Marks the site as opened for this search.
        /// </summary>
        public void SetFormIdSettingsSite(int id)
        {
            FormIdSettingsSite = id;
            var site = SitesSettingsDbStore.GetSiteById(id).Result;
            if (site == null)
                return;

            site.Clicked = DateTime.UtcNow;
            site.ClickedFormHash = CurrentFormHash;
            Db.Connection.UpdateAsync(site).Wait();
        }

        /// <summary>
        /// Counts the newly opened sites; every few the rating screen opens while it is wanted,
        /// then the rate prompt.
        /// </summary>
        public void CheckOpenRateView()
        {
            Helpers.Settings.SitesSelectCount++;
            if (Helpers.Settings.SitesSelectCount < SitesSelectCountToRate)
                return;

            Helpers.Settings.SitesSelectCount = 0;
            if (Helpers.Settings.ShowRateView)
                ShowMvxViewModel<RateViewModel>();
            else if (Helpers.Settings.ShowRateAlert)
                CheckRateHelper.ShowRateDialog?.Invoke(this, EventArgs.Empty);
        }

        public void SetTokenSource(CancellationTokenSource tokenSource)
        {
            _tokenSource = tokenSource;
        }

        /// <summary>
        /// The site's page to open for the search shown: from the last search reply, else the
        /// search saved for the site is asked again.
        /// </summary>
        public async Task<ResultSite> GetResultSiteById(int idSettingsSite)
        {
            var site = await SitesSettingsDbStore.GetSiteById(idSettingsSite);
            if (site == null)
                return null;

            ResultSite Find() => ResultSiteModelListToOpenWebView.FirstOrDefault(r => r.SiteName == site.SiteName && r.SiteTypeId == site.IdType);

            var searchSite = RecentSitesStore.SearchSiteListByFormHash(CurrentFormHash, FormModeId)?.FirstOrDefault(s => s.IdSettingsSite == idSettingsSite);
            if (Find() == null && searchSite != null)
                await SearchData(searchSite.SearchRequestData);

            return Find();
        }

        /// <summary>
        /// Runs a saved search request again; its sites replace those of the last reply.
        /// </summary>
        public async Task SearchData(string searchRequestData)
        {
            var sites = await Search(searchRequestData);
            if (sites == null)
                return;

            ResultSiteModelListToOpenWebView = ResultSiteModelListToOpenWebView
                .Where(r => !sites.Any(s => s.SiteName == r.SiteName && s.SiteTypeId == r.SiteTypeId)).Concat(sites).ToList();
        }

        public override void ChangeBottomMenuButtonsState()
        {
            var top = NavigationObjects?.LastOrDefault()?.NavigationType ?? Navigation.Form;
            ButtonPlusEnabled = IsFormValid;
            ButtonPlusState = !ButtonPlusEnabled ? ButtonState.Disabled : top == Navigation.FormSites ? ButtonState.Active : ButtonState.Enabled;
            ButtonMyPicksEnabled = Db.ConnectionIsSet() && RecentSitesStore.SearchSitesFromRecentSitesStore(FormModeId).Count > 0;
            ButtonMyPicksState = !ButtonMyPicksEnabled ? ButtonState.Disabled : top == Navigation.FormMyPicks ? ButtonState.Active : ButtonState.Enabled;
        }

        /// <summary>
        /// Stops the running request; true when a screen above the form can be gone back from.
        /// </summary>
        public override bool RightNavigationButtonAction()
        {
            CancellationTokenSourceCancel();
            return NavigationObjects.Count > 1;
        }

        public override void CancellationTokenSourceCancel()
        {
            _tokenSource?.Cancel();
            CancelRequestButtonEnable = false;
        }

        protected override CancellationTokenSource GetTokenSource()
        {
            if (_tokenSource == null || _tokenSource.IsCancellationRequested)
                _tokenSource = new CancellationTokenSource();
            return _tokenSource;
        }

        protected override void SetGoButtonEnabled(bool enabled)
        {
            GoButtonEnabled = enabled;
        }

        protected override void NavigationObjectsAdd(Navigation navigation)
        {
            NavigationObjects.Add(new NavigationObject { NavigationType = navigation, SearchSiteIds = SearchSiteIds });
            ChangeBottomMenuButtonsState();
        }

        protected override void InvokeNavigationObject(int index)
        {
            var navigationObject = NavigationObjects[index];
            switch (navigationObject.NavigationType)
            {
                case Navigation.Form:
                    OpenForm?.Invoke();
                    break;
                case Navigation.FormSites:
                    OpenSelectSites?.Invoke();
                    break;
                case Navigation.FormMyPicks:
                    OpenMyPicks?.Invoke();
                    break;
                case Navigation.FormWebViews:
                    SearchSiteIds = navigationObject.SearchSiteIds;
                    OpenWebViews?.Invoke(true);
                    break;
                case Navigation.HistoryView:
                    OpenHistoryAction?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// Adults and seniors must stay at least one, and each infant needs an adult's lap.
        /// </summary>
        protected override void CheckAdultsForFlight()
        {
            var adults = TravelerType.FlightAdultsSeniorCount(FormFlightTravelersTypes);
            FlightAdultsMinusButtonEnabled = adults > 1;
            FlightInfantsMaxNumber = adults;
        }

        protected override void SerializeFormSearchRequestData()
        {
            CurrentSerializedForm = SerializedForm;
            CurrentLessSerializedForm = SerializedLessForm;
            CurrentFormHash = CurrentLessSerializedForm.GetHashCode();
        }

        protected override void PrepareFormSearchRequestData()
        {
            var request = CreateSearchRequestData();
            request.SettingsVersion = StartSettingsStore.SettingsVersion;
            FilterHepler.InitFilteredList(RoomTravelers);
            switch (request)
            {
                case FlightSearchRequestData flight:
                    FilterHepler.InitFlightFilters(flight);
                    break;
                case HotelSearchRequestData hotel:
                    FilterHepler.InitHotelFilters(hotel);
                    break;
                case CarSearchRequestData car:
                    FilterHepler.InitCarFilters(car);
                    break;
                case CruiseSearchRequestData cruise:
                    FilterHepler.InitCruiseFilters(cruise);
                    break;
                case PackageSearchRequestData package:
                    FilterHepler.InitPackageFilters(package);
                    break;
            }

            PrepareRequestObject = request;
        }

        /// <summary>
        /// Asks the backend which sites serve the search; the form's stored sites among them that
        /// the site filters let through are offered. False when the backend failed.
        /// </summary>
        protected override async Task<bool> GetSites()
        {
            var sites = await Search(FenrolixJsonConvert.SerializeObject(PrepareRequestObject));
            if (sites == null)
                return false;

            ResultSiteModelListToOpenWebView = sites;
            SettingsSiteModelList = (SitesSettingsDbStore.GetSitesForPlugin(FormModeId) ?? new List<Models.SitesModels.SiteSettings>())
                .Where(s => sites.Any(r => r.SiteName == s.SiteName && r.SiteTypeId == s.IdType) && SitesFiltersDbStore.Accepts(s, FilterHepler.SiteFilterData))
                .OrderBy(s => s.Title).ToList();
            return true;
        }

        protected override void AddSitesToPrepareFormSearchRequestData()
        {
            var site = SitesSettingsDbStore.GetSiteById(FormIdSettingsSite).Result;
            var request = (BaseSearchRequestData)PrepareRequestObject;
            request.IdsSite = new List<int> { FormIdSettingsSite };
            request.IdsSettingsSite = new List<string> { site?.SiteName };
            request.AffiliateUrl = site?.CountryOptionsInfoList?.FirstOrDefault(o => o.CountryCode == Helpers.Settings.CurrentLocationCountry)?.AffiliateUrl;
        }

        /// <summary>
        /// Keeps the search and its chosen site as recent; the search's sites then open.
        /// </summary>
        protected override void SaveSearch()
        {
            var site = SitesSettingsDbStore.GetSiteById(FormIdSettingsSite).Result;
            var search = RecentSitesStore.SearchList(FormModeId).FirstOrDefault(s => s.FormHash == CurrentFormHash)
                         ?? new Search { FormHash = CurrentFormHash, FormMode = FormModeId, Start = DateTime.UtcNow };
            search.Name = SearchName;
            search.State = CurrentSerializedForm;
            search.SearchRequestData = FenrolixJsonConvert.SerializeObject(PrepareRequestObject);
            search.Updated = DateTime.UtcNow;
            RecentSitesStore.InsertOrUpdate(search);

            var searchSite = new SearchSite
            {
                IdSearch = search.Id, IdSettingsSite = FormIdSettingsSite, Title = site?.Title, Icon = site?.Icon,
                SearchRequestData = search.SearchRequestData
            };
            RecentSitesStore.InsertOrUpdate(searchSite);
            SearchSiteIds = new List<int> { searchSite.Id };
            BaseStartSettingsStore.WasSearch[FormModeId] = true;
        }

        /// <summary>
        /// The form the sites were opened for; a later search of another form raises HasNewForm.
        /// </summary>
        protected override void BackupFormSearchRequestData()
        {
            if (NeedBackupSearchRequestData)
                PreviousSerializedForm = CurrentSerializedForm;
        }

        protected override Task UpdateSettings(bool overrideValidTill)
        {
            return StartSettingsStore.UpdateSettings(overrideValidTill);
        }

        /// <summary>
        /// Keeps the return date after the departure and inside its limits.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(sender, args);
            if (args.PropertyName != nameof(FormDepartureDate))
                return;

            MinReturnDate = FormDepartureDate.AddDays(MinReturnOffset);
            MaxReturnDate = FormDepartureDate.AddDays(MaxReturnOffsetFromDeparture);
            if (FormReturnDate < MinReturnDate || FormReturnDate > MaxReturnDate)
                FormReturnDate = FormDepartureDate.AddDays(ReturnOffsetFromDeparture);
        }

        /// <summary>
        /// Departure and return limits from today's date and the form's offsets.
        /// </summary>
        protected void InitDates()
        {
            MinDepartureDate = DateTime.Today.AddDays(MinDepartureOffset);
            MaxDepartureDate = DateTime.Today.AddDays(MaxDepartureOffset);
            FormReturnDate = DateTime.Today.AddDays(ReturnOffset);
            FormDepartureDate = DateTime.Today.AddDays(DepartureOffset);
        }

        /// <summary>
        /// A date as searches and their states give it.
        /// </summary>
        protected string DateText(DateTime date)
        {
            return date.ToString(StateDateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A request's travellers: each traveller type with travellers, its id and one age per
        /// traveller, children with their age entries, the others with the ages RoomTravelers
        /// gives them.
        /// </summary>
        protected static Dictionary<int, List<int>> TravellersByType(List<TravelerType> travelers, Room ages)
        {
            var childAges = travelers.Where(t => t.IsChildAges).Select(t => t.Count).ToList();
            return travelers.Where(t => !t.IsChildAges && t.Count > 0).ToDictionary(t => t.Id,
                t => t.IsChild ? childAges : t.IsAdult ? ages.Adult : t.IsSenior ? ages.Senior : ages.Infant);
        }

        /// <summary>
        /// One search request to the backend with this form's token; null and an alert when it
        /// failed, but for an outdated settings answer (1001) or a cancel.
        /// </summary>
        private async Task<List<ResultSite>> Search(string searchRequestJson)
        {
            ResponseError = null;
            var tokenSource = GetTokenSource();
            HandleRequestService.Instance.SetTokenSource(tokenSource);
            HandleRequestService.Instance.PostRequested = () => CancelRequestButtonEnable = false;
            CancelRequestButtonEnable = true;

            var result = await HandleRequestService.Instance.HandleSearchRequest(FormModeId, searchRequestJson);
            var sites = result.ResponseObject?.Success == true ? result.ResponseObject.Data?.SitesList : null;
            if (sites != null)
                return sites;

            ResponseError = result.ResponseError ?? new Error { Message = AppResources.NoSitesFound };
            if (ResponseError.Code != ErrorCode.NeedUpdateSettings && !tokenSource.IsCancellationRequested)
                SafeServiceContainer.Resolve<IUserInteraction>().Alert(ResponseError.Message);
            return null;
        }
    }
}

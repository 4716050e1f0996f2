/*
 * Holds the form screen's bindable state: dates with their bounds, traveler and room counts,
 * button flags, the screen stack, and the callbacks that the platform views assign and the command
 * half invokes through null-conditional calls. Properties backed by SetProperty notify bindings,
 * but the many plain auto-properties raise nothing when changed. The traveler-count setters derive
 * button enablement from MaxTravelersCount or FormHotelTravelersTypes, so those must be set before
 * the counts. CurrentSerializedForm and PreviousSerializedForm feed CheckIfRequestDataChanged,
 * which the Go search uses to decide whether to raise HasNewForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Models.Response;
using Fenrolix.Models.SitesModels;
using Fenrolix.Resources;
using Fenrolix.Services;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Plugin.Connectivity;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// Property half of the form view model: bindable form state, navigation callbacks set by the
    /// platform views, and localized labels.
    /// </summary>
    public abstract class FormViewModelProperties : FormViewModelAbstract
    {
        protected const int TmpDelay = 250;

        /// <summary>
        /// Filled by OpenHistory from the recent-sites store for the current FormModeId; a null or
        /// empty result shows the NoSearches alert instead of opening history.
        /// </summary>
        public List<Models.Search.Search> Searches { get; set; }

        /// <summary>
        /// Invoked with ?.Invoke, so if no view has assigned it, opening history does nothing
        /// visible, though Android still pushes the HistoryView stack entry.
        /// </summary>
        public Action OpenHistoryAction { get; set; }

        public Action RestoreQueryAction { set; get; }

        public string SendQueryTitle { set; get; } = AppResources.SendQuery;

        /// <summary>
        /// Set true when a Go search starts and false when My Picks opens; as a plain property it
        /// never notifies bindings.
        /// </summary>
        protected bool NeedBackupSearchRequestData { get; set; }

        /// <summary>
        /// Custom format with literal hyphens: a four-digit year, then a zero-padded two-digit
        /// month and day.
        /// </summary>
        protected string StateDateFormat { set; get; } = "yyyy-MM-dd";

        /// <summary>
        /// Full serialization of the form state; SerializedLessForm uses the reduced state, which
        /// the cached site lookup hashes.
        /// </summary>
        protected string SerializedForm => FenrolixJsonConvert.SerializeObject(GetState(true));
        /// <summary>
        /// Each read calls GetState and serializes again; nothing is cached, so repeated reads
        /// repeat the work.
        /// </summary>
        protected string SerializedLessForm => FenrolixJsonConvert.SerializeObject(GetState(false));

        public bool ShowAlert { set; get; } = true;
        /// <summary>
        /// Defaults to false, so BeforeGoNext adds sites, saves the search and backs it up unless
        /// something in the hierarchy sets it.
        /// </summary>
        protected bool SkipBackupAndSaveSearch { set; get; }

        /// <summary>
        /// Initialized so bindings never see null before settings load.
        /// </summary>
        public StartSitesSettings StartSitesSettings { set; get; } = new StartSitesSettings();

        protected List<int> IdsSite { set; get; }

        protected RoomTravelers RoomTravelers { set; get; }

        /// <summary>
        /// Read by the FlightTravelersCount setter and FlightTravelersIncrementEnabled; changing it
        /// alone does not recompute PlusCountButtonEnabled until the count is set again.
        /// </summary>
        protected int MaxTravelersCount { set; get; }
        protected int MinTravelersCount { set; get; }
        /// <summary>
        /// Re-entry flag for GoExecuteAsync, set before the fetch and cleared in its finally unless
        /// another search was already running.
        /// </summary>
        protected bool GettingSites { set; get; }

        /// <summary>
        /// Cleared on the early exits of GoExecuteAsync; a plain property, so bound views see the
        /// change only when they re-read it.
        /// </summary>
        public bool ShowHelpView { set; get; }

        public List<SiteSettings> SettingsSiteModelList { set; get; } = new List<SiteSettings>();

        public List<ResultSite> ResultSiteModelListToOpenWebView { set; get; } = new List<ResultSite>();

        /// <summary>
        /// MvvmCross SetProperty stores the value and raises a change only when it differs from the
        /// current one.
        /// </summary>
        public bool GoButtonEnabled
        {
            get { return _goButtonEnabled; }
            set { SetProperty(ref _goButtonEnabled, value); }
        }

        public int FormRoomCount
        {
            get { return _formRoomCount; }
            set { SetProperty(ref _formRoomCount, value); }
        }

        /// <summary>
        /// These bounds only store and notify; setting one does not clamp FormDepartureDate or
        /// FormReturnDate.
        /// </summary>
        public DateTime MinDepartureDate
        {
            get { return _minDepartureDate; }
            set
            {
                SetProperty(ref _minDepartureDate, value);
            }
        }

        public DateTime MinReturnDate
        {
            get { return _minReturnDate; }
            set
            {
                SetProperty(ref _minReturnDate, value);
            }
        }

        public DateTime MaxDepartureDate
        {
            get { return _maxDepartureDate; }
            set { SetProperty(ref _maxDepartureDate, value); }
        }

        public DateTime MaxReturnDate
        {
            get { return _maxReturnDate; }
            set { SetProperty(ref _maxReturnDate, value); }
        }

        public DateTime FormDepartureDate
        {
            get { return _formDepartureDate; }
            set
            {
                SetProperty(ref _formDepartureDate, value);
            }
        }

        public DateTime FormReturnDate
        {
            get { return _formReturnDate; }
            set
            {
                SetProperty(ref _formReturnDate, value);
            }
        }

        public bool ButtonPlusEnabled
        {
            set { SetProperty(ref _buttonPlusEnabled, value); }
            get { return _buttonPlusEnabled; }
        }

        public bool ButtonMyPicksEnabled
        {
            set { SetProperty(ref _buttonMyPicksEnabled, value); }
            get { return _buttonMyPicksEnabled; }
        }

        public ButtonState ButtonMyPicksState
        {
            set { SetProperty(ref _buttonMyPicksState, value); }
            get { return _buttonMyPicksState; }
        }

        public ButtonState ButtonPlusState
        {
            set { SetProperty(ref _buttonPlusState, value); }
            get { return _buttonPlusState; }
        }

        public bool HasNewSearch
        {
            set { SetProperty(ref _hasNewSearch, value); }
            get { return _hasNewSearch; }
        }

        /// <summary>
        /// GoExecuteAsync raises a change for this through RaisePropertyChanged without touching
        /// the field, so bindings re-read the same value to react to a changed form.
        /// </summary>
        public bool HasNewForm
        {
            set { SetProperty(ref _hasNewForm, value); }
            get { return _hasNewForm; }
        }

        #region Flight Properties

        /// <summary>
        /// Starts true from its field initializer and is recomputed on every FlightTravelersCount
        /// assignment.
        /// </summary>
        public bool PlusCountButtonEnabled
        {
            set { SetProperty(ref _plusCountButtonEnabled, value); }
            get { return _plusCountButtonEnabled; }
        }

        public bool FlightAdultsMinusButtonEnabled
        {
            get { return _flightAdultsMinusButtonEnabled; }
            set { SetProperty(ref _flightAdultsMinusButtonEnabled, value); }
        }

        public int FlightInfantsMaxNumber
        {
            get { return _flightInfantsMaxNumber; }
            set { SetProperty(ref _flightInfantsMaxNumber, value); }
        }

        public int FlightTravelersCount
        {
            set
            {
                SetProperty(ref _flightTravelersCount, value);
                // The plus button is enabled only below MaxTravelersCount; with both at zero it
                // stays disabled.
                PlusCountButtonEnabled = FlightTravelersCount < MaxTravelersCount;
                // Runs on every assignment, even when SetProperty found the value unchanged,
                // because its result is ignored. Example: with MaxTravelersCount 9, a count of 9
                // disables plus and 8 enables it.
                CheckAdultsForFlight();
            }
            get { return _flightTravelersCount; }
        }

        public List<TravelerType> FormFlightTravelersTypes
        {
            get { return _formFlightTravelersTypes; }
            set { SetProperty(ref _formFlightTravelersTypes, value); }
        }

        #endregion

        #region Hotel Properties

        public bool HotelAdultsMinusButtonEnabled
        {
            get { return _hotelAdultsMinusButtonEnabled; }
            set { SetProperty(ref _hotelAdultsMinusButtonEnabled, value); }
        }

        public List<TravelerType> FormHotelTravelersTypes
        {
            get { return _formHotelTravelersTypes; }
            set { SetProperty(ref _formHotelTravelersTypes, value); }
        }

        public int HotelTravelersCount
        {
            get { return _hotelTravelersCount; }
            set
            {
                // The recount below likewise runs on every assignment. Example: adult types with
                // counts 2 and 0 give one match, so minus is off; counts 2 and 1 give two matches,
                // so it is on.
                SetProperty(ref _hotelTravelersCount, value);

                // Assumes FormHotelTravelersTypes is set before the count; a null list throws
                // here.
                var list = FormHotelTravelersTypes.FindAll(s => s.IsAdult && s.Count > 0);

                // Minus is enabled only when at least two adult types have travelers, so the last
                // adult group cannot be removed.
                HotelAdultsMinusButtonEnabled = list.Count >= 2;
            }
        }

        /// <summary>
        /// Computed on each read; the setters shown raise no change for this or the decrement flag.
        /// Example: Min 1, Max 9, count 1 gives increment true and decrement false.
        /// </summary>
        public bool FlightTravelersIncrementEnabled => FlightTravelersCount < MaxTravelersCount;

        public bool FlightTravelersDecrementEnabled => FlightTravelersCount > MinTravelersCount;

        /// <summary>
        /// Written on UI paths and by the two-second background task in GoExecuteAsync, so
        /// whichever write comes last decides the value.
        /// </summary>
        public bool CanTouchView
        {
            get { return _canTouchView; }
            set { SetProperty(ref _canTouchView, value); }
        }

        #endregion Hotel Properties

        public int IdType { set; get; }

        /// <summary>
        /// Also picks the cached site list entry whose IdSettingsSite matches it in GoNextExecute;
        /// My Picks resets it to zero.
        /// </summary>
        public int FormIdSettingsSite { set; get; }

        public int MaxAdultsCount { set; get; }

        public int DepartureOffset { set; get; }
        public int MinDepartureOffset { set; get; }
        public int MaxDepartureOffset { set; get; }

        /// <summary>
        /// Offset from "Today"
        /// </summary>
        public int ReturnOffset { set; get; }

        public int ReturnOffsetFromDeparture { set; get; }
        public int MinReturnOffset { set; get; }
        public int MaxReturnOffset { set; get; }
        public int MaxReturnOffsetFromDeparture { set; get; }

        public int CurrentFormHash { set; get; }

        /// <summary>
        /// CurrentSerializedForm is the side compared with PreviousSerializedForm;
        /// CurrentLessSerializedForm is the text whose hash looks up cached site lists.
        /// </summary>
        public string CurrentSerializedForm { set; get; }
        public string CurrentLessSerializedForm { set; get; }

        protected bool CheckIfRequestDataChanged
        {
            get
            {
                // No earlier serialization means nothing to compare, reported as unchanged.
                if (string.IsNullOrEmpty(PreviousSerializedForm))
                    return false;

                // string.Equals compares ordinally. Example: previous "a" and current "a" give
                // false; previous "a" and current null give true.
                return !PreviousSerializedForm.Equals(CurrentSerializedForm);
            }
        }

        /// <summary>
        /// Serialized with HTML escaping by SendTestQuery on a background task, after
        /// PrepareFormSearchRequestData has run on the calling thread.
        /// </summary>
        public object PrepareRequestObject { get; set; }
        public Action ClearMyPicks { get; set; }

        public Action ClearWebViews { set; get; }
        public Action<int> NewSearch { set; get; }
        public Action NewSiteSearch { set; get; }
        public Action OpenForm { set; get; }
        public Action OpenMyPicks { set; get; }
        public Action OpenSelectSites { get; set; }
        /// <summary>
        /// Both go-next paths invoke it with true after adding or finding the FormWebViews stack
        /// entry.
        /// </summary>
        public Action<bool> OpenWebViews { set; get; }
        /// <summary>
        /// Read after each GetSites call; the NeedUpdateSettings code causes one settings refresh
        /// and one retry.
        /// </summary>
        public Error ResponseError { set; get; }
        public SiteSettings SiteSettingsModel { set; get; }

        /// <summary>
        /// Screen stack: the last entry is the current screen; the form is expected to stay at
        /// index 0.
        /// </summary>
        public List<NavigationObject> NavigationObjects { get; set; }
        /// <summary>
        /// A null or empty list stops GoNextMyPicks with a "Select site" alert before any
        /// navigation.
        /// </summary>
        public List<int> SearchSiteIds { get; set; }


        #region ButtonChangeTextString

        /// <summary>
        /// These labels are read from AppResources once, when the instance is created, and raise no
        /// change when reassigned.
        /// </summary>
        public string TextSearch { get; set; } = AppResources.Search;
        public string TextRecent { set; get; } = AppResources.Recent;
        public string TextMyPicks { set; get; } = AppResources.MyPicks;
        public string TextClearAll { set; get; } = AppResources.ClearAll;
        public string TextClearCurrent { set; get; } = AppResources.ClearCurrent;

        public string TextBack { get; set; } = AppResources.Back;
        public string TextReload { get; set; } = AppResources.Reload;
        public string TextGo { get; set; } = AppResources.Go;

        public string TextTravelers { get; set; } = AppResources.Travelers;
        public string TextNoSitesFound { get; set; } = AppResources.NoSitesFound;
        public string DontShowThisAgain { get; set; } = AppResources.DontShowThisAgain;

        public string PickSiteSearch { set; get; } = AppResources.PickSiteSearch;
        public string NoSearches { set; get; } = AppResources.NoSearches;

        #endregion

        /// <summary>
        /// Go starts enabled and the view touchable before any search runs.
        /// </summary>
        private bool _goButtonEnabled = true;
        private DateTime _formDepartureDate;
        private DateTime _formReturnDate;
        private DateTime _maxDepartureDate;
        private DateTime _maxReturnDate;
        private DateTime _minDepartureDate;
        private DateTime _minReturnDate;
        private ButtonState _buttonPlusState;
        private ButtonState _buttonMyPicksState;
        private List<TravelerType> _formFlightTravelersTypes;
        private List<TravelerType> _formHotelTravelersTypes;
        private int _formRoomCount;
        private int _hotelTravelersCount;
        private int _flightInfantsMaxNumber;
        private int _flightTravelersCount;
        private bool _hotelAdultsMinusButtonEnabled;
        private bool _flightAdultsMinusButtonEnabled;
        private bool _hasNewForm;
        private bool _buttonMyPicksEnabled;
        private bool _hasNewSearch;
        private bool _buttonPlusEnabled;
        /// <summary>
        /// Plus starts enabled until the first FlightTravelersCount assignment recomputes it
        /// against MaxTravelersCount.
        /// </summary>
        private bool _plusCountButtonEnabled = true;
        private bool _canTouchView = true;

        /// <summary>
        /// Protected setter, so only this class hierarchy can replace the baseline that
        /// CheckIfRequestDataChanged compares against.
        /// </summary>
        protected string PreviousSerializedForm { set; get; }
        public bool RestoringFromState { get; set; }

        protected FormViewModelProperties(IMvxNavigationService navigationService) : base(navigationService)
        {
        }
    }
}

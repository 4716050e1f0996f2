/*
 * The flight search form's view model. It sets round-trip defaults with legs 2 to 5 a week apart,
 * saves and restores its fields as a FormFlightViewModelState in JSON, validates them and turns
 * them into a FlightSearchRequestData with one trip per flown leg. Leg 1 and the multi-city legs
 * come from FormFlight1ViewModel, and this class keeps their departure dates in order as they
 * change. ViewAppear takes a pending saved-search id from App.IdQuery and clears it.
 * OpenSavedSearch then restores that search and may open its site through GoNextMyPicksCommand,
 * with the view told via OnSetIdQuery before and after.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.EventArguments;
using Fenrolix.Extensions;
using Fenrolix.FormStates;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.SitesModels;
using Fenrolix.Models.TripInfo;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.SiteStores;
using Fenrolix.Services.DataStore.StartSettingsStore;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// The flight form: round trip, one way or multi-city (leg 1 and the enabled legs 2 to 5), its
    /// class of service, non-stop and travellers.
    /// </summary>
    public class FormFlightViewModel : FormFlight1ViewModel
    {
        /// <summary>
        /// Days between the default dates of one multi-city leg and the next.
        /// </summary>
        private const int NextLegOffset = 7;

        /// <summary>
        /// Backing fields for the three form properties; their setters go through SetProperty,
        /// which raises PropertyChanged only when the value differs.
        /// </summary>
        private int _formFlightType;
        private string _formClassOfService;
        private bool _formNonStop;

        public FormFlightViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            // OpenSavedSearch passes this mode id to the recent-sites store to find the sites
            // saved for this form's searches.
            FormModeId = (int)FormMode.Flight;
        }

        /// <summary>
        /// A FlightType value.
        /// </summary>
        public int FormFlightType
        {
            get { return _formFlightType; }
            // Setting the property alone does not refresh the bottom menu buttons;
            // SetFormFlightType does both.
            set { SetProperty(ref _formFlightType, value); }
        }

        /// <summary>
        /// The title of the chosen class of service, as the class list shows it.
        /// </summary>
        public string FormClassOfService
        {
            get { return _formClassOfService; }
            set { SetProperty(ref _formClassOfService, value); }
        }

        public bool FormNonStop
        {
            get { return _formNonStop; }
            set { SetProperty(ref _formNonStop, value); }
        }

        /// <summary>
        /// Each multi-city leg departs no earlier than the leg before it, and no later than leg 1
        /// may.
        /// </summary>
        public DateTime Min2DepartureDate => FormDepartureDate;
        /// <summary>
        /// The comparisons use &lt;, so a leg may depart on the same day as the one before it: leg
        /// 1 on the 10th lets leg 2 depart on the 10th.
        /// </summary>
        public DateTime Min3DepartureDate => FormFlight2DepartureDate;
        public DateTime Min4DepartureDate => FormFlight3DepartureDate;
        public DateTime Min5DepartureDate => FormFlight4DepartureDate;
        /// <summary>
        /// Every leg shares leg 1's upper bound, so legs 2 to 5 can reach as late as leg 1 may but
        /// no further.
        /// </summary>
        public DateTime Max2DepartureDate => MaxDepartureDate;
        public DateTime Max3DepartureDate => MaxDepartureDate;
        public DateTime Max4DepartureDate => MaxDepartureDate;
        public DateTime Max5DepartureDate => MaxDepartureDate;

        /// <summary>
        /// Raised with a CommonEventArgs: the id of the saved search being opened from a
        /// notification (the view ignores touches), then 0 once it is open.
        /// </summary>
        public EventHandler OnSetIdQuery { get; set; }

        public string TextFlyingFrom => "Flying from";
        public string TextFlyingTo => "Flying to";
        public string TextNonStop => "Non-stop flights only";

        /// <summary>
        /// Supplies the class-of-service list and the default travellers read in InitFormDefaults
        /// and CreateSearchRequestData.
        /// </summary>
        protected override BaseStartSettingsStore StartSettingsStore => FlightStartSettingsStore.Instance;

        /// <summary>
        /// Leg 1 must always be valid; legs 2 to 5 are only asked for multi-city, all four whatever
        /// their enabled flags, and &amp;&amp; stops at the first false.
        /// </summary>
        protected override bool IsFormValid => IsValidFlight1FromTo && (FormFlightType != (int)FlightType.MultiCity ||
            CheckFlight2FromTo() && CheckFlight3FromTo() && CheckFlight4FromTo() && CheckFlight5FromTo());

        /// <summary>
        /// Only leg 1 names the search, even for multi-city: from "Oslo" to "Rome" gives "Oslo -
        /// Rome, " followed by DateText of the departure date.
        /// </summary>
        protected override string SearchName => $"{FormFlyingFrom} - {FormFlyingTo}, {DateText(FormDepartureDate)}";

        public void SetFormFlightType(int flightType)
        {
            FormFlightType = flightType;
            // Validity depends on the flight type, so the buttons are refreshed after each change
            // of it.
            ChangeBottomMenuButtonsState();
        }

        /// <summary>
        /// A saved search opened from a price-alert notification (App.IdQuery) is restored and,
        /// unless the notification says otherwise, its site opened; posted from a pool thread (on
        /// the UI thread the dispatcher runs work at once) so that the view's handlers are attached
        /// first.
        /// </summary>
        public override void ViewAppear()
        {
            base.ViewAppear();
            // Zero or a negative id means no notification is waiting.
            if (App.IdQuery <= 0)
                return;

            // The id is copied and App.IdQuery cleared before the work is posted, so a second
            // ViewAppear before it runs finds 0 and does not open the search again.
            var idQuery = App.IdQuery;
            App.IdQuery = 0;
            Task.Run(() => InvokeOnMainThread(() => OpenSavedSearch(idQuery)));
        }

        protected override void InitFormDefaults()
        {
            var store = FlightStartSettingsStore.Instance;
            FormFlightType = (int)FlightType.RoundTrip;
            // The first class in the store's list, or null when the list is missing or empty.
            FormClassOfService = store.ClassOfServiceList?.FirstOrDefault()?.Title;
            // Travellers can range from 1 to 9 on this form.
            MaxTravelersCount = 9;
            MinTravelersCount = 1;
            FormFlightTravelersTypes = store.NewTravellers(FormMode.Flight);
            // The count is derived from the new traveller types rather than set separately, so the
            // two start in agreement.
            FlightTravelersCount = TravelerType.TravellersCount(FormFlightTravelersTypes);

            // Day offsets that InitDates, called after them, reads; all of them must be set first.
            DepartureOffset = 7;
            MinDepartureOffset = 0;
            MaxDepartureOffset = 330;
            ReturnOffset = 14;
            ReturnOffsetFromDeparture = 7;
            MinReturnOffset = 0;
            MaxReturnOffsetFromDeparture = 330;
            InitDates();
            // Each later leg starts a week after the one before: with leg 1 on day D, legs 2 to 5
            // get D+7, D+14, D+21 and D+28. Each is later than its minimum, so no date gets pushed
            // up.
            FormFlight2DepartureDate = FormDepartureDate.AddDays(NextLegOffset);
            FormFlight3DepartureDate = FormFlight2DepartureDate.AddDays(NextLegOffset);
            FormFlight4DepartureDate = FormFlight3DepartureDate.AddDays(NextLegOffset);
            FormFlight5DepartureDate = FormFlight4DepartureDate.AddDays(NextLegOffset);
        }

        /// <summary>
        /// Leg 1 in the order of RestoreFlight2State: the Tmp text first, whose side effects the
        /// saved values then overwrite; the state names the Tmp texts Temp.
        /// </summary>
        protected override void RestoreState(string state)
        {
            // A state that deserializes to null leaves every field as it was.
            var formState = FenrolixJsonConvert.DeserializeObject<FormFlightViewModelState>(state);
            if (formState == null)
                return;

            // The type is set first, before any leg, as it decides which legs the rest of the form
            // uses.
            FormFlightType = formState.FormFlightType;
            FormClassOfService = formState.FormClassOfService;
            FormNonStop = formState.FormNonStop;
            FormFlyingFromTmp = formState.FormFlyingFromTemp;
            FormIdFlyingFromAirport = formState.FormIdFlyingFromAirport;
            FormFlyingFrom = formState.FormFlyingFrom;
            FormFlyingFromAutoFilledFormatted = formState.FormFlyingFromAutoFilledFormatted;
            FormFlyingToTmp = formState.FormFlyingToTemp;
            FormIdFlyingToAirport = formState.FormIdFlyingToAirport;
            FormFlyingTo = formState.FormFlyingTo;
            FormFlyingToAutoFilledFormatted = formState.FormFlyingToAutoFilledFormatted;
            FormDepartureDate = formState.FormDepartureDate;
            FormReturnDate = formState.FormReturnDate;
            // The saved traveller list and count are taken as stored; the count is not recomputed
            // from the list.
            FormFlightTravelersTypes = formState.FormTravelersTypes;
            FlightTravelersCount = formState.TravelersCount;
            RestoreFlight2State(formState);
            RestoreFlight3State(formState);
            RestoreFlight4State(formState);
            RestoreFlight5State(formState);
        }

        /// <summary>
        /// The reduced state leaves out what only the view shows (the typed and suggested texts,
        /// the child age rows' random ids and titles), so the same search hashes the same.
        /// </summary>
        protected override object GetState(bool full)
        {
            // The full state holds every leg with its enabled flag, so disabled legs keep their
            // text and dates across a restore.
            var state = new FormFlightViewModelState
            {
                FormFlightType = FormFlightType,
                FormClassOfService = FormClassOfService,
                FormNonStop = FormNonStop,
                FormTravelersTypes = FormFlightTravelersTypes,
                TravelersCount = FlightTravelersCount,

                FormFlyingFrom = FormFlyingFrom,
                FormIdFlyingFromAirport = FormIdFlyingFromAirport,
                FormFlyingFromTemp = FormFlyingFromTmp,
                FormFlyingFromAutoFilledFormatted = FormFlyingFromAutoFilledFormatted,
                FormFlyingTo = FormFlyingTo,
                FormIdFlyingToAirport = FormIdFlyingToAirport,
                FormFlyingToTemp = FormFlyingToTmp,
                FormFlyingToAutoFilledFormatted = FormFlyingToAutoFilledFormatted,
                FormDepartureDate = FormDepartureDate,
                FormReturnDate = FormReturnDate,

                Flight2Enabled = Flight2Enabled,
                FormFlyingFrom2 = FormFlyingFrom2,
                FormIdFlyingFrom2Airport = FormIdFlyingFrom2Airport,
                FormFlyingFrom2Temp = FormFlyingFrom2Tmp,
                FormFlyingFrom2AutoFilledFormatted = FormFlyingFrom2AutoFilledFormatted,
                FormFlyingTo2 = FormFlyingTo2,
                FormIdFlyingTo2Airport = FormIdFlyingTo2Airport,
                FormFlyingTo2Temp = FormFlyingTo2Tmp,
                FormFlyingTo2AutoFilledFormatted = FormFlyingTo2AutoFilledFormatted,
                FormFlight2DepartureDate = FormFlight2DepartureDate,

                Flight3Enabled = Flight3Enabled,
                FormFlyingFrom3 = FormFlyingFrom3,
                FormIdFlyingFrom3Airport = FormIdFlyingFrom3Airport,
                FormFlyingFrom3Temp = FormFlyingFrom3Tmp,
                FormFlyingFrom3AutoFilledFormatted = FormFlyingFrom3AutoFilledFormatted,
                FormFlyingTo3 = FormFlyingTo3,
                FormIdFlyingTo3Airport = FormIdFlyingTo3Airport,
                FormFlyingTo3Temp = FormFlyingTo3Tmp,
                FormFlyingTo3AutoFilledFormatted = FormFlyingTo3AutoFilledFormatted,
                FormFlight3DepartureDate = FormFlight3DepartureDate,

                Flight4Enabled = Flight4Enabled,
                FormFlyingFrom4 = FormFlyingFrom4,
                FormIdFlyingFrom4Airport = FormIdFlyingFrom4Airport,
                FormFlyingFrom4Temp = FormFlyingFrom4Tmp,
                FormFlyingFrom4AutoFilledFormatted = FormFlyingFrom4AutoFilledFormatted,
                FormFlyingTo4 = FormFlyingTo4,
                FormIdFlyingTo4Airport = FormIdFlyingTo4Airport,
                FormFlyingTo4Temp = FormFlyingTo4Tmp,
                FormFlyingTo4AutoFilledFormatted = FormFlyingTo4AutoFilledFormatted,
                FormFlight4DepartureDate = FormFlight4DepartureDate,

                Flight5Enabled = Flight5Enabled,
                FormFlyingFrom5 = FormFlyingFrom5,
                FormIdFlyingFrom5Airport = FormIdFlyingFrom5Airport,
                FormFlyingFrom5Temp = FormFlyingFrom5Tmp,
                FormFlyingFrom5AutoFilledFormatted = FormFlyingFrom5AutoFilledFormatted,
                FormFlyingTo5 = FormFlyingTo5,
                FormIdFlyingTo5Airport = FormIdFlyingTo5Airport,
                FormFlyingTo5Temp = FormFlyingTo5Tmp,
                FormFlyingTo5AutoFilledFormatted = FormFlyingTo5AutoFilledFormatted,
                FormFlight5DepartureDate = FormFlight5DepartureDate
            };
            if (full)
                return state;

            // Chained assignments: each line sets all four view-only texts of one leg to null.
            state.FormFlyingFromTemp = state.FormFlyingFromAutoFilledFormatted = state.FormFlyingToTemp = state.FormFlyingToAutoFilledFormatted = null;
            state.FormFlyingFrom2Temp = state.FormFlyingFrom2AutoFilledFormatted = state.FormFlyingTo2Temp = state.FormFlyingTo2AutoFilledFormatted = null;
            state.FormFlyingFrom3Temp = state.FormFlyingFrom3AutoFilledFormatted = state.FormFlyingTo3Temp = state.FormFlyingTo3AutoFilledFormatted = null;
            state.FormFlyingFrom4Temp = state.FormFlyingFrom4AutoFilledFormatted = state.FormFlyingTo4Temp = state.FormFlyingTo4AutoFilledFormatted = null;
            state.FormFlyingFrom5Temp = state.FormFlyingFrom5AutoFilledFormatted = state.FormFlyingTo5Temp = state.FormFlyingTo5AutoFilledFormatted = null;
            // Child-age entries are replaced by new copies carrying only id and count, so the
            // form's own list and its entries are left unchanged; other entries are the same
            // objects, and a null list stays null.
            state.FormTravelersTypes = FormFlightTravelersTypes?
                .Select(t => t.IsChildAges ? new TravelerType { IdTravelerType = t.IdTravelerType, Count = t.Count } : t).ToList();
            return state;
        }

        /// <summary>
        /// Leg 1, its dates, then the enabled multi-city legs, then the travellers.
        /// </summary>
        protected override string CheckFields()
        {
            // The first failing check's message is returned; an empty string means every field
            // passed.
            if (string.IsNullOrEmpty(FormFlyingFrom))
                return "Flight From must be set";
            // A typed code like "NY" (2 characters) fails here.
            if (FormFlyingFrom.Length < 3)
                return "Flight From must be at least 3 characters in length";
            if (string.IsNullOrEmpty(FormFlyingTo))
                return "Flight To must be set";
            if (FormFlyingTo.Length < 3)
                return "Flight To must be at least 3 characters in length";
            // Both the chosen texts and the typed texts are compared ignoring case, so "rome" and
            // "ROME" count as the same place.
            if (FormFlyingTo.EqualsCaseInsensitive(FormFlyingFrom) || FormFlyingToTmp.EqualsCaseInsensitive(FormFlyingFromTmp))
                return "Flight From and To must be different";
            if (DateTimeHelper.DateInThePast(FormDepartureDate))
                return "Flight departure date can't be in the past";
            // Only the date parts are compared and only for round trips, so a same-day return is
            // accepted.
            if (FormFlightType == (int)FlightType.RoundTrip && FormReturnDate.Date < FormDepartureDate.Date)
                return "Flight return date can't be before the departure date";

            if (FormFlightType == (int)FlightType.MultiCity)
            {
                // Legs 2 to 5 in order; disabled legs are skipped. The query is lazy, so legs
                // after the first one with an error are not checked. FirstOrDefault gives null
                // when none has one.
                var legs = new (bool Enabled, Func<string> Check)[]
                {
                    (Flight2Enabled, CheckFlight2Fields), (Flight3Enabled, CheckFlight3Fields),
                    (Flight4Enabled, CheckFlight4Fields), (Flight5Enabled, CheckFlight5Fields)
                };
                var legError = legs.Where(l => l.Enabled).Select(l => l.Check()).FirstOrDefault(e => !string.IsNullOrEmpty(e));
                if (legError != null)
                    return legError;
            }

            // Adults and seniors together must be at least one, checked after every leg.
            if (TravelerType.FlightAdultsSeniorCount(FormFlightTravelersTypes) < 1)
                return "At least one adult or senior must travel";
            return string.Empty;
        }

        protected override BaseSearchRequestData CreateSearchRequestData()
        {
            // A new RoomTravelers is built on each request from the current traveller types, and
            // its ages feed TravellersByType.
            RoomTravelers = new RoomTravelers();
            RoomTravelers.InitAges(FormFlightTravelersTypes);

            // IdsClassOfService holds every id whose title matches FormClassOfService: an empty
            // list when none matches, several when titles repeat.
            return new FlightSearchRequestData
            {
                TripInfo = CreateTrips(),
                IdFlightType = FormFlightType,
                IsNonStop = FormNonStop,
                Travellers = TravellersByType(FormFlightTravelersTypes, RoomTravelers.Ages),
                IdsClassOfService = FlightStartSettingsStore.Instance.ClassOfServiceList.Where(c => c.Title == FormClassOfService).Select(c => c.Id).ToList()
            };
        }

        /// <summary>
        /// A leg's date that its new minimum has passed moves up to it, and so on down the legs.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(sender, args);
            switch (args.PropertyName)
            {
                // Each case fires only when the next leg has fallen behind its new minimum. Moving
                // leg 1 from the 10th to the 20th with leg 2 on the 17th sets leg 2 to the 20th;
                // that change comes back here and may push leg 3 the same way. Dates are only ever
                // raised, never lowered.
                case nameof(FormDepartureDate) when FormFlight2DepartureDate < Min2DepartureDate:
                    FormFlight2DepartureDate = Min2DepartureDate;
                    break;
                case nameof(FormFlight2DepartureDate) when FormFlight3DepartureDate < Min3DepartureDate:
                    FormFlight3DepartureDate = Min3DepartureDate;
                    break;
                case nameof(FormFlight3DepartureDate) when FormFlight4DepartureDate < Min4DepartureDate:
                    FormFlight4DepartureDate = Min4DepartureDate;
                    break;
                case nameof(FormFlight4DepartureDate) when FormFlight5DepartureDate < Min5DepartureDate:
                    FormFlight5DepartureDate = Min5DepartureDate;
                    break;
            }
        }

        /// <summary>
        /// Round trip: out and back; one way: leg 1; multi-city: leg 1 and the enabled legs.
        /// </summary>
        private List<FlightTripInfo> CreateTrips()
        {
            // Leg 1 is always the first trip.
            var trips = new List<FlightTripInfo> { CreateTrip(FormDepartureDate, FormFlyingFrom, FormIdFlyingFromAirport, FormFlyingTo, FormIdFlyingToAirport) };
            // The return trip swaps the ends and their airport ids and uses the return date.
            if (FormFlightType == (int)FlightType.RoundTrip)
                trips.Add(CreateTrip(FormReturnDate, FormFlyingTo, FormIdFlyingToAirport, FormFlyingFrom, FormIdFlyingFromAirport));

            // One-way and round-trip searches end here; legs 2 to 5 are read only for multi-city.
            if (FormFlightType != (int)FlightType.MultiCity)
                return trips;

            // Enabled legs are appended in order and disabled ones skipped: with legs 2 and 4
            // enabled the list holds legs 1, 2 and 4.
            if (Flight2Enabled)
                trips.Add(CreateTrip(FormFlight2DepartureDate, FormFlyingFrom2, FormIdFlyingFrom2Airport, FormFlyingTo2, FormIdFlyingTo2Airport));
            if (Flight3Enabled)
                trips.Add(CreateTrip(FormFlight3DepartureDate, FormFlyingFrom3, FormIdFlyingFrom3Airport, FormFlyingTo3, FormIdFlyingTo3Airport));
            if (Flight4Enabled)
                trips.Add(CreateTrip(FormFlight4DepartureDate, FormFlyingFrom4, FormIdFlyingFrom4Airport, FormFlyingTo4, FormIdFlyingTo4Airport));
            if (Flight5Enabled)
                trips.Add(CreateTrip(FormFlight5DepartureDate, FormFlyingFrom5, FormIdFlyingFrom5Airport, FormFlyingTo5, FormIdFlyingTo5Airport));
            return trips;
        }

        /// <summary>
        /// Each end's location info is looked up by its airport id alone; no city id is passed.
        /// </summary>
        private FlightTripInfo CreateTrip(DateTime date, string from, int? idFromAirport, string to, int? idToAirport)
        {
            return new FlightTripInfo
            {
                Date = DateText(date),
                From = from,
                IdFromAirport = idFromAirport,
                FromLocationInfo = AirportStore.GetLocationInfo(idFromAirport, null),
                To = to,
                IdToAirport = idToAirport,
                ToLocationInfo = AirportStore.GetLocationInfo(idToAirport, null)
            };
        }

        /// <summary>
        /// The view ignores touches until the search is restored and its site (the one the
        /// notification names, else its first) opened as My Picks opens one; then it is unlocked,
        /// whatever happened.
        /// </summary>
        private void OpenSavedSearch(int idQuery)
        {
            // The lock event is raised before the try, so the finally always releases it, even if
            // restoring or opening throws.
            OnSetIdQuery?.Invoke(this, new CommonEventArgs { IdQuery = idQuery });
            try
            {
                // RestoreQuery is called with a null state when no search has this id.
                var search = RecentSitesStore.Search(idQuery);
                RestoreQuery(search?.State);
                // Without a saved search, or with App.DoNotOpenWebView set, the form is restored
                // but no site is opened.
                if (search == null || App.DoNotOpenWebView)
                    return;

                var searchSites = RecentSitesStore.SearchSiteListByFormHash(search.FormHash, FormModeId);
                // Prefers the site whose settings name equals App.SiteNamePersistant, waiting on
                // each site's settings lookup in turn; without a match it takes the first site.
                var searchSite = searchSites?.FirstOrDefault(s => SitesSettingsDbStore.GetSiteById(s.IdSettingsSite).Result?.SiteName == App.SiteNamePersistant)
                                 ?? searchSites?.FirstOrDefault();
                if (searchSite == null)
                    return;

                // The form hash and a one-site list are set before GoNextMyPicksCommand runs.
                CurrentFormHash = search.FormHash;
                SearchSiteIds = new List<int> { searchSite.Id };
                GoNextMyPicksCommand.Execute(null);
            }
            finally
            {
                OnSetIdQuery?.Invoke(this, new CommonEventArgs { IdQuery = 0 });
            }
        }
    }
}

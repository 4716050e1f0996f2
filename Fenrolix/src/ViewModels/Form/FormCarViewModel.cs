/*
 * Car rental form built on FormViewModel: it fills its defaults from CarStartSettingsStore, saves
 * and restores its fields as FormCarViewModelState, checks them and builds a CarSearchRequestData.
 * Each place is kept as typed text plus an optional airport id and city id taken from a picked
 * suggestion, and OnPropertyChanged drops both ids as soon as the text no longer equals the
 * suggestion text. Times, car type and driver's age are held as titles and turned into the store's
 * ids only when the request is built, so a title missing from the current lists makes First throw
 * there. Dates live in the base class's departure and return fields, and every change to a place,
 * the location flag or a date refreshes the bottom menu buttons.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.FormStates;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.TripInfo;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// The car rental form: pick-up and drop-off place, date (the departure and return dates) and
    /// time, car type, driver's age and extras. The car goes back where it was picked up unless
    /// FormReturnToDiffLocation is set.
    /// </summary>
    public class FormCarViewModel : FormViewModel
    {
        private string _formPickUp;
        private string _formDropOff;
        /// <summary>
        /// When false, the request's drop-off reuses the pick-up place and ids with the drop-off
        /// date and time, and the reduced state leaves the drop-off fields out.
        /// </summary>
        private bool _formReturnToDiffLocation;
        private bool _formInfantSeat;
        private bool _formChildSeat;
        private bool _formSkiRack;
        private bool _formSnowChains;
        private bool _formNavigationSystem;

        public FormCarViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            // The form mode is stored as the int value of FormMode.Car.
            FormModeId = (int)FormMode.Car;
        }

        /// <summary>
        /// Setting a text other than FormPickUpAutoFilledFormatted clears both pick-up ids through
        /// OnPropertyChanged.
        /// </summary>
        public string FormPickUp
        {
            get => _formPickUp;
            set => SetProperty(ref _formPickUp, value);
        }

        /// <summary>
        /// The text of the picked suggestion; FormPickUp keeps the ids only while it shows this.
        /// </summary>
        public string FormPickUpAutoFilledFormatted { get; set; }

        /// <summary>
        /// Either id, or both, may be null; both go into the pick-up trip and to
        /// AirportStore.GetLocationInfo.
        /// </summary>
        public int? FormIdPickUpAirport { get; set; }

        public int? FormIdPickUpCity { get; set; }

        /// <summary>
        /// Read only when FormReturnToDiffLocation is set; otherwise the view may leave its
        /// placeholder text here.
        /// </summary>
        public string FormDropOff
        {
            get => _formDropOff;
            set => SetProperty(ref _formDropOff, value);
        }

        public string FormDropOffAutoFilledFormatted { get; set; }

        public int? FormIdDropOffAirport { get; set; }

        public int? FormIdDropOffCity { get; set; }

        public bool FormReturnToDiffLocation
        {
            get => _formReturnToDiffLocation;
            set => SetProperty(ref _formReturnToDiffLocation, value);
        }

        /// <summary>
        /// The spinners' choices are titles of the store's lists; the search sends their ids.
        /// </summary>
        public string FormPickUpTime { get; set; }

        /// <summary>
        /// Like the pick-up time, this must equal a title in Store.TimeList, otherwise First throws
        /// when the trip is built.
        /// </summary>
        public string FormDropOffTime { get; set; }

        /// <summary>
        /// Must equal a title in Store.CarTypeList; the request looks up its id by exact title.
        /// </summary>
        public string FormCarTypeModels { get; set; }

        /// <summary>
        /// Must equal a title in Store.DriversAgesList; the request looks up its id by exact title.
        /// </summary>
        public string FormDriversAge { get; set; }

        public bool FormInfantSeat
        {
            get => _formInfantSeat;
            set => SetProperty(ref _formInfantSeat, value);
        }

        public bool FormChildSeat
        {
            get => _formChildSeat;
            set => SetProperty(ref _formChildSeat, value);
        }

        public bool FormSkiRack
        {
            get => _formSkiRack;
            set => SetProperty(ref _formSkiRack, value);
        }

        public bool FormSnowChains
        {
            get => _formSnowChains;
            set => SetProperty(ref _formSnowChains, value);
        }

        public bool FormNavigationSystem
        {
            get => _formNavigationSystem;
            set => SetProperty(ref _formNavigationSystem, value);
        }

        public string TextPickUp => "Pick-up location";
        public string TextDropOff => "Drop-off location";
        public string TextReturnToADifferentLocation => "Return to a different location";
        public string TextSameDropOff => "Same as pick-up";
        public string TextPickUpDate => "Pick-up date";
        public string TextDropOffDate => "Drop-off date";
        public string TextPickUpTime => "Pick-up time";
        public string TextDropOffTime => "Drop-off time";
        public string TextCarType => "Car type";
        public string TextDriversAge => "Driver's age";
        public string TextSpecialEquipment => "Special equipment";
        public string TextInfantSeat => "Infant seat";
        public string TextChildSeat => "Child seat";
        public string TextSkiRack => "Ski rack";
        public string TextSnowChains => "Snow chains";
        public string TextNavigationSystem => "Navigation system";

        /// <summary>
        /// Hands the car store singleton to the base class.
        /// </summary>
        protected override BaseStartSettingsStore StartSettingsStore => Store;

        /// <summary>
        /// From the search's request, e.g. "LAX - SFO, 2027-01-10"; the drop-off only when it is
        /// elsewhere.
        /// </summary>
        protected override string SearchName
        {
            get
            {
                // PrepareRequestObject must hold a CarSearchRequestData, otherwise the cast throws
                // InvalidCastException.
                var request = (CarSearchRequestData)PrepareRequestObject;
                // With IsSameDropOff the drop-off is left out even though the request still
                // carries it as a copy of the pick-up place.
                var places = request.IsSameDropOff ? ShortName(request.PickUp) : ShortName(request.PickUp) + " - " + ShortName(request.DropOff);
                // PickUp.Date is the text DateText produced, not a DateTime.
                return places + ", " + request.PickUp.Date;
            }
        }

        private static CarStartSettingsStore Store => CarStartSettingsStore.Instance;

        /// <summary>
        /// Pick-up a week from today at noon, drop-off three days later (the same day at the
        /// earliest), each up to 330 days ahead; the first car type and driver's age.
        /// </summary>
        protected override void InitFormDefaults()
        {
            // IsNoon scans the time titles; if none parses to 12:00 the first title is used, and
            // both times share the result; an empty TimeList makes First throw.
            FormPickUpTime = FormDropOffTime = (Store.TimeList.FirstOrDefault(IsNoon) ?? Store.TimeList.First()).Title;
            FormCarTypeModels = Store.CarTypeList.First().Title;
            FormDriversAge = Store.DriversAgesList.First().Title;

            // The offsets are counted in days and are set before InitDates is called.
            DepartureOffset = 7;
            MinDepartureOffset = 0;
            MaxDepartureOffset = 330;
            ReturnOffsetFromDeparture = 3;
            // 7 + 3 gives a drop-off offset of 10 days.
            ReturnOffset = DepartureOffset + ReturnOffsetFromDeparture;
            MinReturnOffset = 0;
            MaxReturnOffsetFromDeparture = 330;
            InitDates();
        }

        protected override void RestoreState(string state)
        {
            // The saved pick-up and drop-off dates go into the base class's departure and return
            // dates.
            var saved = FenrolixJsonConvert.DeserializeObject<FormCarViewModelState>(state);

            // Each text before its ids, which the text's change would drop.
            FormPickUpAutoFilledFormatted = saved.FormPickUpAutoFilledFormatted;
            FormPickUp = saved.FormPickUp;
            FormIdPickUpAirport = saved.FormIdPickUpAirport;
            FormIdPickUpCity = saved.FormIdPickUpCity;
            FormReturnToDiffLocation = saved.FormReturnToDiffLocation;
            FormDropOffAutoFilledFormatted = saved.FormDropOffAutoFilledFormatted;
            FormDropOff = saved.FormDropOff;
            FormIdDropOffAirport = saved.FormIdDropOffAirport;
            FormIdDropOffCity = saved.FormIdDropOffCity;
            FormDepartureDate = saved.FormPickUpDate;
            FormReturnDate = saved.FormDropOffDate;
            FormPickUpTime = saved.FormPickUpTime;
            FormDropOffTime = saved.FormDropOffTime;
            FormCarTypeModels = saved.FormCarTypeModels;
            FormDriversAge = saved.FormDriversAge;
            FormInfantSeat = saved.FormInfantSeat;
            FormChildSeat = saved.FormChildSeat;
            FormSkiRack = saved.FormSkiRack;
            FormSnowChains = saved.FormSnowChains;
            FormNavigationSystem = saved.FormNavigationSystem;
        }

        /// <summary>
        /// The reduced state leaves out the suggestion texts and an unused drop-off.
        /// </summary>
        protected override object GetState(bool full)
        {
            // True when the full state is wanted or the drop-off is in use; for example full false
            // and FormReturnToDiffLocation false gives null drop-off text and ids while every
            // pick-up field is kept.
            var dropOff = full || FormReturnToDiffLocation;
            return new FormCarViewModelState
            {
                FormPickUp = FormPickUp,
                FormPickUpAutoFilledFormatted = full ? FormPickUpAutoFilledFormatted : null,
                FormIdPickUpAirport = FormIdPickUpAirport,
                FormIdPickUpCity = FormIdPickUpCity,
                FormReturnToDiffLocation = FormReturnToDiffLocation,
                FormDropOff = dropOff ? FormDropOff : null,
                FormDropOffAutoFilledFormatted = full ? FormDropOffAutoFilledFormatted : null,
                FormIdDropOffAirport = dropOff ? FormIdDropOffAirport : null,
                FormIdDropOffCity = dropOff ? FormIdDropOffCity : null,
                FormPickUpDate = FormDepartureDate,
                FormDropOffDate = FormReturnDate,
                FormPickUpTime = FormPickUpTime,
                FormDropOffTime = FormDropOffTime,
                FormCarTypeModels = FormCarTypeModels,
                FormDriversAge = FormDriversAge,
                FormInfantSeat = FormInfantSeat,
                FormChildSeat = FormChildSeat,
                FormSkiRack = FormSkiRack,
                FormSnowChains = FormSnowChains,
                FormNavigationSystem = FormNavigationSystem
            };
        }

        /// <summary>
        /// Returns the first failing message, in this order, or an empty string when every check
        /// passes.
        /// </summary>
        protected override string CheckFields()
        {
            if (string.IsNullOrEmpty(FormPickUp))
                return "Pick-up location must be set";
            // A drop-off place is required only when the car goes back somewhere else.
            if (FormReturnToDiffLocation && string.IsNullOrEmpty(FormDropOff))
                return "Drop-off location must be set";
            if (DateTimeHelper.DateInThePast(FormDepartureDate))
                return "Pick-up date can't be in the past";
            // Both sides use .Date, so a drop-off on the pick-up day passes whatever the times
            // are.
            if (FormReturnDate.Date < FormDepartureDate.Date)
                return "Drop-off date can't be before pick-up date";
            return string.Empty;
        }

        protected override BaseSearchRequestData CreateSearchRequestData()
        {
            // The pick-up trip always uses the departure date and the pick-up time.
            var pickUp = Trip(FormPickUp, FormIdPickUpAirport, FormIdPickUpCity, FormDepartureDate, FormPickUpTime);
            // Either way the request carries two trips; without a different location the drop-off
            // repeats the pick-up text and ids with the return date and drop-off time.
            var dropOff = FormReturnToDiffLocation
                ? Trip(FormDropOff, FormIdDropOffAirport, FormIdDropOffCity, FormReturnDate, FormDropOffTime)
                : Trip(FormPickUp, FormIdPickUpAirport, FormIdPickUpCity, FormReturnDate, FormDropOffTime);

            return new CarSearchRequestData
            {
                PickUp = pickUp,
                DropOff = dropOff,
                IdCarType = Store.CarTypeList.First(c => c.Title == FormCarTypeModels).Id,
                IdDriversAge = Store.DriversAgesList.First(a => a.Title == FormDriversAge).Id,
                IsInfantSeat = FormInfantSeat,
                IsChildSeat = FormChildSeat,
                IsSkiRack = FormSkiRack,
                IsSnowChains = FormSnowChains,
                IsNavigationSystem = FormNavigationSystem,
                IsSameDropOff = !FormReturnToDiffLocation
            };
        }

        /// <summary>
        /// A typed place that is not the picked suggestion has no ids any more.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The base handler runs first, then the car-specific cases.
            base.OnPropertyChanged(sender, args);
            switch (args.PropertyName)
            {
                case nameof(FormPickUp):
                    // The comparison is exact: if the suggestion text is "Los Angeles (LAX)" and
                    // the user edits it to "Los Angeles", both pick-up ids become null.
                    if (FormPickUp != FormPickUpAutoFilledFormatted)
                        FormIdPickUpAirport = FormIdPickUpCity = null;
                    ChangeBottomMenuButtonsState();
                    break;
                case nameof(FormDropOff):
                    if (FormDropOff != FormDropOffAutoFilledFormatted)
                        FormIdDropOffAirport = FormIdDropOffCity = null;
                    ChangeBottomMenuButtonsState();
                    break;
                case nameof(FormReturnToDiffLocation):
                // A date or the location flag changing only refreshes the buttons; it clears no
                // ids.
                case nameof(FormDepartureDate):
                case nameof(FormReturnDate):
                    ChangeBottomMenuButtonsState();
                    break;
            }
        }

        /// <summary>
        /// Builds one leg of the request: the date is formatted by DateText, the time title becomes
        /// its store id (First throws if the title is absent), and LocationInfo comes from
        /// AirportStore using the two ids.
        /// </summary>
        private CarTripInfo Trip(string location, int? idAirport, int? idCity, DateTime date, string time)
        {
            return new CarTripInfo
            {
                Location = location,
                IdLocationAirport = idAirport,
                IdLocationCity = idCity,
                Date = DateText(date),
                IdTime = Store.TimeList.First(t => t.Title == time).Id,
                LocationInfo = AirportStore.GetLocationInfo(idAirport, idCity)
            };
        }

        /// <summary>
        /// The airport's code, else the city, else the typed text.
        /// </summary>
        private static string ShortName(CarTripInfo trip)
        {
            // Takes the first non-empty of the three; for example, no airport and a city of
            // "Paris" gives "Paris", and all three empty makes First throw.
            return new[] { trip.LocationInfo.Airport, trip.LocationInfo.City, trip.Location }.First(n => !string.IsNullOrEmpty(n));
        }

        private static bool IsNoon(Time time)
        {
            // Parsed with the invariant culture; a title such as "12:00" is noon, while a title
            // that fails to parse counts as not noon instead of throwing.
            return DateTime.TryParse(time.Title, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed) && parsed.TimeOfDay == TimeSpan.FromHours(12);
        }
    }
}

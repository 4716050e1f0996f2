/*
 * The hotel search form's view model: a location plus the stay, rooms and guests it shares with
 * the package form through FormHotelPackageViewModel. Limits and defaults come from the hotel
 * config of HotelStartSettingsStore via InitStayDefaults. The state is saved as a
 * FormHotelViewModelState and restored with the stay going through RestoreStay. CheckFields checks
 * the location and then the stay with rooms, and CreateSearchRequestData builds a
 * HotelSearchRequestData whose travellers SetRoomTravelers deals over the rooms.
 */
using Fenrolix.Enums;
using Fenrolix.FormStates;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.SettingsConfig;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// The hotel form: a location (an airport or a city, or typed text), the stay and the rooms.
    /// </summary>
    public class FormHotelViewModel : FormHotelPackageViewModel
    {
        private string _formLocation;

        public FormHotelViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            FormModeId = (int)FormMode.Hotel;
        }

        public string FormLocation
        {
            get { return _formLocation; }
            // Every assignment, even of an unchanged value, refreshes the bottom menu buttons.
            set
            {
                SetProperty(ref _formLocation, value);
                ChangeBottomMenuButtonsState();
            }
        }

        public string FormLocationAutoFilledFormatted { get; set; }

        /// <summary>
        /// Either id may be null; both go into the request and into the location info lookup.
        /// </summary>
        public int? FormIdLocationAirport { get; set; }

        public int? FormIdLocationCity { get; set; }

        public string TextLocation => "Location";

        protected override BaseStartSettingsStore StartSettingsStore => HotelStartSettingsStore.Instance;

        protected override HotelConfig Config => HotelStartSettingsStore.Instance.Config;

        /// <summary>
        /// A location of "Rome" gives "Rome, " followed by the check-in and check-out texts.
        /// </summary>
        protected override string SearchName => $"{FormLocation}, {StayName}";

        protected override void InitFormDefaults()
        {
            InitStayDefaults();
        }

        protected override void RestoreState(string state)
        {
            var hotel = FenrolixJsonConvert.DeserializeObject<FormHotelViewModelState>(state);
            // Setting FormLocation also refreshes the bottom menu buttons.
            FormLocation = hotel.FormLocation;
            FormLocationAutoFilledFormatted = hotel.FormLocationAutoFilledFormatted;
            FormIdLocationAirport = hotel.FormIdLocationAirport;
            FormIdLocationCity = hotel.FormIdLocationCity;
            RestoreStay(hotel.FormCheckInDate, hotel.FormCheckOutDate, hotel.FormRoomCount, hotel.FormTravelersTypes, hotel.TravelersCount);
        }

        /// <summary>
        /// The reduced state drops only the formatted suggestion; unlike the flight form, the
        /// traveller list is kept as it is. Adult and child counts are derived and stored next to
        /// it.
        /// </summary>
        protected override object GetState(bool full)
        {
            return new FormHotelViewModelState
            {
                FormLocation = FormLocation,
                FormLocationAutoFilledFormatted = full ? FormLocationAutoFilledFormatted : null,
                FormIdLocationAirport = FormIdLocationAirport,
                FormIdLocationCity = FormIdLocationCity,
                FormCheckInDate = FormDepartureDate,
                FormCheckOutDate = FormReturnDate,
                FormAdultCount = TravelerType.HotelAdultsSeniorCount(FormHotelTravelersTypes),
                FormChildrenCount = ChildrenCount(FormHotelTravelersTypes),
                FormTravelersTypes = FormHotelTravelersTypes,
                TravelersCount = HotelTravelersCount,
                FormRoomCount = FormRoomCount
            };
        }

        protected override string CheckFields()
        {
            if (string.IsNullOrEmpty(FormLocation))
                return "Location must be set";

            // Rooms are checked too, so each room must have at least one adult or senior.
            return CheckStayFields("Check-in", "Check-out", true);
        }

        protected override BaseSearchRequestData CreateSearchRequestData()
        {
            return new HotelSearchRequestData
            {
                Location = FormLocation,
                IdLocationAirport = FormIdLocationAirport,
                IdLocationCity = FormIdLocationCity,
                LocationInfo = AirportStore.GetLocationInfo(FormIdLocationAirport, FormIdLocationCity),
                CheckInDate = DateText(FormDepartureDate),
                CheckOutDate = DateText(FormReturnDate),
                Rooms = FormRoomCount,
                Travellers = SetRoomTravelers(FormHotelTravelersTypes, FormRoomCount)
            };
        }
    }
}

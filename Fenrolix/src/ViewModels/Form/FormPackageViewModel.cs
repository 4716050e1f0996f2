/*
 * Backs the package search form by adding origin and destination (text plus optional airport and
 * city ids), the package type and the chosen list titles to the stay fields it inherits. On first
 * appearance the base FormViewModel calls InitFormDefaults and then RestoreState with any saved
 * state. Field edits refresh the bottom buttons, whose Plus state comes from CheckFields.
 * FormPackageType decides through WithHotel and WithCar which parts CreateSearchRequestData sends.
 * Titles stay as text on the form and are turned back into store ids only when the request is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrolix.Enums;
using Fenrolix.Extensions;
using Fenrolix.FormStates;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.SettingsConfig;
using Fenrolix.Models.TripInfo;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using MvvmCross.Navigation;
using PackageType = Fenrolix.Models.Form.PackageType;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// The package form: origin and destination, departure and return, and by FormPackageType a
    /// class of service (flight+hotel), rooms and hotel guests (with a hotel) or flight travellers
    /// (flight+car), a car type and driver's age (with a car).
    /// </summary>
    public class FormPackageViewModel : FormHotelPackageViewModel
    {
        /// <summary>
        /// The settings give no flight traveller limits.
        /// </summary>
        private const int MinFlightTravelersCount = 1;
        /// <summary>
        /// InitFormDefaults applies these as the traveller limits, so a new package form allows 1
        /// to 9 flight travellers.
        /// </summary>
        private const int MaxFlightTravelersCount = 9;

        /// <summary>
        /// Backing fields let the setters below refresh the bottom buttons after each edit.
        /// </summary>
        private string _formOrigin;
        private string _formDestination;

        public FormPackageViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            FormModeId = (int)FormMode.Package;
        }

        /// <summary>
        /// A value of Models.Form.PackageType.
        /// </summary>
        public int FormPackageType { get; set; }

        public string FormOrigin
        {
            get { return _formOrigin; }
            set
            {
                // The value is stored before the refresh because IsFormValid runs CheckFields,
                // which reads this field.
                SetProperty(ref _formOrigin, value);
                ChangeBottomMenuButtonsState();
            }
        }

        /// <summary>
        /// GetState keeps this display text only in the full state; the reduced state drops it.
        /// </summary>
        public string FormOriginAutoFilledFormatted { get; set; }

        /// <summary>
        /// Either id may be null; both go unchanged to TripInfo and AirportStore.GetLocationInfo.
        /// </summary>
        public int? FormIdOriginAirport { get; set; }

        public int? FormIdOriginCity { get; set; }

        public string FormDestination
        {
            get { return _formDestination; }
            set
            {
                // The value is stored before the refresh, as with FormOrigin, so the origin and
                // destination checks see the new text.
                SetProperty(ref _formDestination, value);
                ChangeBottomMenuButtonsState();
            }
        }

        public string FormDestinationAutoFilledFormatted { get; set; }

        public int? FormIdDestinationAirport { get; set; }

        public int? FormIdDestinationCity { get; set; }

        /// <summary>
        /// The chosen titles of the store's lists.
        /// </summary>
        public string FormClassOfService { get; set; }
        public string FormCarTypeModels { get; set; }
        public string FormDriversAge { get; set; }

        public string TextOrigin => "Origin";
        public string TextDestination => "Destination";
        public string TextGoingTo => "Going to";
        public string TextCheckIn => "Check-in";
        public string TextCheckOut => "Check-out";
        public string TextCarType => "Car type";
        public string TextDriversAge => "Driver's age";

        /// <summary>
        /// The base form reads SettingsVersion from this store into each request and sends settings
        /// updates to it.
        /// </summary>
        protected override BaseStartSettingsStore StartSettingsStore => PackageStartSettingsStore.Instance;

        /// <summary>
        /// The package config has the hotel config's keys.
        /// </summary>
        protected override HotelConfig Config =>
            FenrolixJsonConvert.DeserializeObject<HotelConfig>(FenrolixJsonConvert.SerializeObject(PackageStartSettingsStore.Instance.Config));

        /// <summary>
        /// For example "Paris - Rome, " followed by StayName; it becomes the recent search's title.
        /// </summary>
        protected override string SearchName => $"{FormOrigin} - {FormDestination}, {StayName}";

        /// <summary>
        /// Only FlightCar drops the hotel; FlightAccom and FlightCarAccom keep it.
        /// </summary>
        private bool WithHotel => FormPackageType != PackageType.FlightCar;

        /// <summary>
        /// Only FlightAccom drops the car, so the default FlightCarAccom has both a hotel and a
        /// car.
        /// </summary>
        private bool WithCar => FormPackageType != PackageType.FlightAccom;

        /// <summary>
        /// Setting FormPackageType refreshes nothing itself, but CheckFields depends on WithHotel,
        /// so the buttons must be refreshed after a type switch.
        /// </summary>
        public void OnPackageTypeChange()
        {
            ChangeBottomMenuButtonsState();
        }

        /// <summary>
        /// The first tab (flight+hotel+car) and the first item of each list.
        /// </summary>
        protected override void InitFormDefaults()
        {
            // The shared stay defaults are set first; the package fields follow.
            InitStayDefaults();
            var store = PackageStartSettingsStore.Instance;
            FormPackageType = PackageType.FlightCarAccom;
            FormClassOfService = store.ClassOfServiceList?.FirstOrDefault()?.Title;
            FormCarTypeModels = store.CarTypeList?.FirstOrDefault()?.Title;
            FormDriversAge = store.DriversAgesList?.FirstOrDefault()?.Title;

            // The limits are set before the traveller list is built from the store.
            MinTravelersCount = MinFlightTravelersCount;
            MaxTravelersCount = MaxFlightTravelersCount;
            FormFlightTravelersTypes = store.NewTravellers(FormMode.Flight);
            // The count is derived from the freshly built types so the two agree.
            FlightTravelersCount = TravelerType.TravellersCount(FormFlightTravelersTypes);
        }

        protected override void RestoreState(string state)
        {
            var package = FenrolixJsonConvert.DeserializeObject<FormPackageViewModelState>(state);
            // The type is restored first because the FormOrigin and FormDestination setters below
            // run CheckFields, which uses WithHotel.
            FormPackageType = package.FormPackageType;
            FormOrigin = package.FormOrigin;
            FormOriginAutoFilledFormatted = package.FormOriginAutoFilledFormatted;
            FormIdOriginAirport = package.FormIdOriginAirport;
            FormIdOriginCity = package.FormIdOriginCity;
            FormDestination = package.FormDestination;
            FormDestinationAutoFilledFormatted = package.FormDestinationAutoFilledFormatted;
            FormIdDestinationAirport = package.FormIdDestinationAirport;
            FormIdDestinationCity = package.FormIdDestinationCity;
            FormClassOfService = package.FormClassOfService;
            FormCarTypeModels = package.FormCarTypeModels;
            FormDriversAge = package.FormDriversAge;
            // The saved flight travellers and their saved count replace the store's defaults as
            // they were stored; the count is not recomputed.
            FormFlightTravelersTypes = package.FormFlightTravelersTypes;
            FlightTravelersCount = package.FlightTravelersCount;
            // The stay is restored last through the shared helper, taking dates, rooms and hotel
            // guests together.
            RestoreStay(package.FormDepartureDate, package.FormReturnDate, package.FormRoomCount, package.FormHotelTravelersTypes, package.HotelTravelersCount);
        }

        protected override object GetState(bool full)
        {
            // Hotel and flight travellers are both saved whatever the package type. The adult
            // counts include seniors, and full only decides whether the two formatted texts are
            // kept.
            return new FormPackageViewModelState
            {
                FormPackageType = FormPackageType,
                FormOrigin = FormOrigin,
                FormOriginAutoFilledFormatted = full ? FormOriginAutoFilledFormatted : null,
                FormIdOriginAirport = FormIdOriginAirport,
                FormIdOriginCity = FormIdOriginCity,
                FormDestination = FormDestination,
                FormDestinationAutoFilledFormatted = full ? FormDestinationAutoFilledFormatted : null,
                FormIdDestinationAirport = FormIdDestinationAirport,
                FormIdDestinationCity = FormIdDestinationCity,
                FormDepartureDate = FormDepartureDate,
                FormReturnDate = FormReturnDate,
                FormClassOfService = FormClassOfService,
                FormHotelAdultCount = TravelerType.HotelAdultsSeniorCount(FormHotelTravelersTypes),
                FormHotelChildrenCount = ChildrenCount(FormHotelTravelersTypes),
                FormFlightAdultCount = TravelerType.FlightAdultsSeniorCount(FormFlightTravelersTypes),
                FormFlightChildrenCount = ChildrenCount(FormFlightTravelersTypes),
                FormHotelTravelersTypes = FormHotelTravelersTypes,
                FormFlightTravelersTypes = FormFlightTravelersTypes,
                HotelTravelersCount = HotelTravelersCount,
                FlightTravelersCount = FlightTravelersCount,
                FormRoomCount = FormRoomCount,
                FormDriversAge = FormDriversAge,
                FormCarTypeModels = FormCarTypeModels
            };
        }

        protected override string CheckFields()
        {
            // The checks run in order, and the first failing message is returned.
            if (string.IsNullOrEmpty(FormOrigin))
                return "Origin must be set";

            if (string.IsNullOrEmpty(FormDestination))
                return "Destination must be set";

            // Case is ignored, so "Rome" against "rome" fails here.
            if (FormOrigin.EqualsCaseInsensitive(FormDestination))
                return "Origin and destination must be different";

            // Date and stay checks go to the shared stay check, which WithHotel tells whether this
            // package has a hotel.
            return CheckStayFields("Departure", "Return", WithHotel);
        }

        /// <summary>
        /// Only the shown parts are sent: the hotel guests or, for flight+car, the flight
        /// travellers; the class of service for flight+hotel; the car with a car.
        /// </summary>
        protected override BaseSearchRequestData CreateSearchRequestData()
        {
            var store = PackageStartSettingsStore.Instance;
            // With a hotel, the hotel guests are spread over FormRoomCount rooms; for flight+car,
            // the flight travellers are given with 0 rooms.
            var travellers = WithHotel ? SetRoomTravelers(FormHotelTravelersTypes, FormRoomCount) : SetRoomTravelers(FormFlightTravelersTypes, 0);
            // For example, FlightCar sends Rooms 0, no class of service, car and driver ids, and
            // FlightTravellers only. Any title with no match in the store's list is sent as id 0.
            return new PackageSearchRequestData
            {
                IdPackageType = FormPackageType,
                Origin = TripInfo(FormOrigin, FormIdOriginAirport, FormIdOriginCity, FormDepartureDate),
                Destination = TripInfo(FormDestination, FormIdDestinationAirport, FormIdDestinationCity, FormReturnDate),
                Rooms = WithHotel ? FormRoomCount : 0,
                IdsClassOfService = WithCar ? null : new List<int> { store.ClassOfServiceList.FirstOrDefault(c => c.Title == FormClassOfService)?.Id ?? 0 },
                IdCarType = WithCar ? store.CarTypeList.FirstOrDefault(c => c.Title == FormCarTypeModels)?.Id ?? 0 : 0,
                IdDriversAge = WithCar ? store.DriversAgesList.FirstOrDefault(d => d.Title == FormDriversAge)?.Id ?? 0 : 0,
                HotelTravelers = WithHotel ? travellers : null,
                FlightTravellers = WithHotel ? null : travellers
            };
        }

        /// <summary>
        /// Origin gets the departure date and destination the return date, both formatted by
        /// DateText with the invariant culture.
        /// </summary>
        private PackageTripInfo TripInfo(string location, int? idAirport, int? idCity, DateTime date)
        {
            return new PackageTripInfo
            {
                Date = DateText(date),
                Location = location,
                IdLocationAirport = idAirport,
                IdLocationCity = idCity,
                LocationInfo = AirportStore.GetLocationInfo(idAirport, idCity)
            };
        }
    }
}

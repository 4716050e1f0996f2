using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.EventArguments;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.SettingsConfig;
using Fenrolix.Models.SitesModels;
using Fenrolix.Services;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// What the hotel and package forms share: the stay (check-in as FormDepartureDate, check-out
    /// as FormReturnDate), the rooms and the hotel guests, within the limits of the form's hotel
    /// config.
    /// </summary>
    public abstract class FormHotelPackageViewModel : FormViewModel
    {
        protected FormHotelPackageViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        public int MinRoomCount { get; private set; }
        public int MaxRoomCount { get; private set; }
        public int MinAdultsCount { get; private set; }
        public int MinChildrenCount { get; private set; }
        public int MaxChildrenCount { get; private set; }

        public string TextRoom => "Room";
        public string TextRooms => "Rooms";

        /// <summary>
        /// The form's hotel limits and defaults from its start settings.
        /// </summary>
        protected abstract HotelConfig Config { get; }

        /// <summary>
        /// The stay's dates as the search name ends with them.
        /// </summary>
        protected string StayName => $"{DateText(FormDepartureDate)} - {DateText(FormReturnDate)}";

        public void IncreaseRoomsCount()
        {
            if (FormRoomCount < MaxRoomCount)
                FormRoomCount++;
        }

        public void DecreaseRoomsCount()
        {
            if (FormRoomCount > MinRoomCount)
                FormRoomCount--;
        }

        /// <summary>
        /// The views subscribe to OnFormParamsUpdated after InitFormParams has raised it, so it is
        /// raised again for them.
        /// </summary>
        public void AfterPropertyChangedEventSet()
        {
            OnFormParamsUpdated?.Invoke(this, new FormParamsUpdatedEventArgs());
        }

        /// <summary>
        /// Dates, rooms and guest limits from the config (check-out at least a night after
        /// check-in), the guests at the store's defaults.
        /// </summary>
        protected void InitStayDefaults()
        {
            var config = Config;
            DepartureOffset = config.HotelCheckInDefaultOffsetFromNow;
            MinDepartureOffset = config.HotelCheckInMinOffsetFromNow;
            MaxDepartureOffset = config.HotelCheckInMaxOffsetFromNow;
            ReturnOffset = config.HotelCheckOutDefaultOffsetFromNow;
            ReturnOffsetFromDeparture = config.HotelCheckOutDefaultOffsetFromNow - config.HotelCheckInDefaultOffsetFromNow;
            MinReturnOffset = 1;
            MaxReturnOffset = config.HotelCheckOutMaxOffsetFromNow;
            MaxReturnOffsetFromDeparture = config.HotelCheckOutMaxOffsetFromCheckIn;
            InitDates();

            MinRoomCount = config.HotelMinRoomsCount;
            MaxRoomCount = config.HotelMaxRoomsCount;
            FormRoomCount = config.HotelDefaultRoomsCount;
            MinAdultsCount = config.HotelMinAdultsCountInOneRoom;
            MaxAdultsCount = config.HotelMaxAdultsCountInOneRoom;
            MinChildrenCount = config.HotelMinChildrenCountInOneRoom;
            MaxChildrenCount = config.HotelMaxChildrenCountInOneRoom;

            FormHotelTravelersTypes = StartSettingsStore.NewTravellers(FormMode.Hotel);
            HotelTravelersCount = TravelerType.TravellersCount(FormHotelTravelersTypes);
        }

        /// <summary>
        /// Check-in before check-out, so the check-out is kept after it.
        /// </summary>
        protected void RestoreStay(DateTime checkIn, DateTime checkOut, int rooms, List<TravelerType> travelers, int travelersCount)
        {
            FormDepartureDate = checkIn;
            FormReturnDate = checkOut;
            FormRoomCount = rooms;
            FormHotelTravelersTypes = travelers;
            HotelTravelersCount = travelersCount;
        }

        /// <summary>
        /// The dates' and, with withRooms, the rooms' first input error, or an empty string;
        /// checkIn and checkOut name the dates in the messages.
        /// </summary>
        protected string CheckStayFields(string checkIn, string checkOut, bool withRooms)
        {
            if (DateTimeHelper.DateInThePast(FormDepartureDate))
                return $"{checkIn} date can't be in the past";

            if (FormReturnDate.Date <= FormDepartureDate.Date)
                return $"{checkOut} date must be after the {checkIn.ToLowerInvariant()} date";

            if (withRooms && TravelerType.HotelAdultsSeniorCount(FormHotelTravelersTypes) < FormRoomCount)
                return "Each room needs at least one adult";

            return string.Empty;
        }

        /// <summary>
        /// Sets RoomTravelers for the site filters (the ages, dealt over the rooms in turn so the
        /// first room, which the filters read, is the fullest) and gives the request's travellers:
        /// each type id with one age per traveller.
        /// </summary>
        protected Dictionary<int, List<int>> SetRoomTravelers(List<TravelerType> travelers, int rooms)
        {
            var roomTravelers = new RoomTravelers();
            roomTravelers.InitAges(travelers);
            var ages = roomTravelers.Ages;
            List<int> InRoom(List<int> list, int room) => list.Where((age, i) => i % rooms == room).ToList();
            roomTravelers.Rooms = Enumerable.Range(0, rooms).Select(room => new Room
            {
                Adult = InRoom(ages.Adult, room), Senior = InRoom(ages.Senior, room), Child = InRoom(ages.Child, room), Infant = InRoom(ages.Infant, room)
            }).ToList();
            RoomTravelers = roomTravelers;

            return TravellersByType(travelers, ages);
        }

        /// <summary>
        /// Children of a traveller list, as the saved states count them.
        /// </summary>
        protected static int ChildrenCount(List<TravelerType> travelers)
        {
            return travelers?.Where(t => t.IsChild).Sum(t => t.Count) ?? 0;
        }
    }
}

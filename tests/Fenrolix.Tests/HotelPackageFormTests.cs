/*
 * Runs the hotel and package forms through small subclasses that expose Go and the serialized
 * state; each test begins with NewForm or Reset and reads validation messages from
 * TestPlatform.UserInteraction. The hotel test checks validation order, the stay request, the room
 * split the site filters use, the site list under a country filter, and a state round trip. The
 * package test runs three package types on one form and checks each type's request parts and
 * sites. The last test checks the room limits and how check-out follows check-in.
 */
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Models.LocationModels;
using Fenrolix.Models.Requests;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Form;
using MvvmCross;
using MvvmCross.Navigation;
using PackageType = Fenrolix.Models.Form.PackageType;

namespace Fenrolix.Tests;

public class HotelPackageFormTests
{
    private class HotelForm() : FormHotelViewModel(Mvx.Resolve<IMvxNavigationService>())
    {
        public Task<bool> Go() => GoExecuteAsync();
        public string State => SerializedForm;
    }

    private class PackageForm() : FormPackageViewModel(Mvx.Resolve<IMvxNavigationService>())
    {
        public Task<bool> Go() => GoExecuteAsync();
        public string State => SerializedForm;
    }

    /// <summary>
    /// The last message shown, or null when there is none; each failing Go adds one.
    /// </summary>
    private static string LastMessage => TestPlatform.UserInteraction.Messages.LastOrDefault();

    /// <summary>
    /// Days from today as yyyy-MM-dd, the format the request dates use.
    /// </summary>
    private static string Day(int offset) => DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd");

    [Fact]
    public async Task HotelSearchIsCheckedThenSendsTheStayAndComesBackFromItsState()
    {
        var form = await TestPlatform.NewForm<HotelForm>(() => HotelStartSettingsStore.Instance);

        // An empty form fails first on location and offers no sites.
        Assert.False(await form.Go());
        Assert.Equal("Location must be set", LastMessage);
        Assert.Empty(form.SettingsSiteModelList);

        // Paris comes from the seeded database so the request can be checked against its id.
        var paris = await Db.Connection.Table<City>().Where(c => c.Name == "Paris").FirstAsync();
        form.FormLocation = form.FormLocationAutoFilledFormatted = "Paris, FR";
        form.FormIdLocationCity = paris.Id;
        form.FormDepartureDate = DateTime.Today.AddDays(-1);
        Assert.False(await form.Go());
        Assert.Equal("Check-in date can't be in the past", LastMessage);

        form.FormDepartureDate = DateTime.Today.AddDays(40);
        // Three rooms for the two default adults leave one room without an adult.
        form.IncreaseRoomsCount();
        form.IncreaseRoomsCount();
        Assert.False(await form.Go());
        Assert.Equal("Each room needs at least one adult", LastMessage);
        Assert.Empty(form.SettingsSiteModelList);

        // Back to two rooms, one adult in each.
        form.DecreaseRoomsCount();
        Assert.True(await form.Go());
        var request = (HotelSearchRequestData)form.PrepareRequestObject;
        Assert.Equal("Paris, FR", request.Location);
        Assert.Equal(paris.Id, request.IdLocationCity);
        Assert.Null(request.IdLocationAirport);
        Assert.Equal("Paris", request.LocationInfo.City);
        Assert.Equal("FR", request.LocationInfo.CountryCode);
        Assert.Equal(Day(40), request.CheckInDate);
        // Check-out stays two days after check-in: day 40 gives day 42.
        Assert.Equal(Day(42), request.CheckOutDate);
        Assert.Equal(2, request.Rooms);
        // Key 2 holds an age of 18 for each of the two adults.
        Assert.Equal(new[] { 18, 18 }, request.Travellers[2]);
        // The two adults go one to each room for the site filters.
        Assert.Equal(2, FilterHepler.SiteFilterData[FilterConstants.MaxRooms]);
        Assert.Equal(1, FilterHepler.SiteFilterData[FilterConstants.MaxAdultsInRoom]);
        Assert.Equal(new[] { "InnFinder", "RoomSpring", "StayNest" }, form.SettingsSiteModelList.Select(s => s.Title));

        // InnFinder's filter takes only users in the US and Japan.
        form.GoBackExecute();
        // With the user's country set to GB, InnFinder's filter drops it.
        Settings.CurrentLocationCountry = "GB";
        Assert.True(await form.Go());
        Assert.Equal(new[] { "RoomSpring", "StayNest" }, form.SettingsSiteModelList.Select(s => s.Title));

        var restored = new HotelForm();
        restored.InitFormParams();
        restored.RestoreQuery(form.CurrentSerializedForm);
        Assert.Equal(form.CurrentSerializedForm, restored.State);
        Assert.Equal(paris.Id, restored.FormIdLocationCity);
        Assert.Equal(2, restored.FormRoomCount);
    }

    [Fact]
    public async Task EachPackageTypeSendsItsOwnPartsAndGetsItsSites()
    {
        var form = await TestPlatform.NewForm<PackageForm>(() => PackageStartSettingsStore.Instance);

        form.FormOrigin = "Paris";
        // The origin and destination comparison ignores case.
        form.FormDestination = "paris";
        Assert.False(await form.Go());
        Assert.Equal("Origin and destination must be different", LastMessage);
        Assert.Empty(form.SettingsSiteModelList);

        var jfk = await Db.Connection.Table<Airport>().Where(a => a.Code == "JFK").FirstAsync();
        var cdg = await Db.Connection.Table<Airport>().Where(a => a.Code == "CDG").FirstAsync();
        // Each airport gets its formatted text and its id, as a picked suggestion would.
        form.FormOrigin = form.FormOriginAutoFilledFormatted = AirportStore.FormatAirport(jfk);
        form.FormIdOriginAirport = jfk.Id;
        form.FormDestination = form.FormDestinationAutoFilledFormatted = AirportStore.FormatAirport(cdg);
        form.FormIdDestinationAirport = cdg.Id;
        form.FormClassOfService = "Business";
        form.FormCarTypeModels = "SUV";
        form.FormDriversAge = "30-65";

        // Each row gives a type, the class ids expected (only flight plus accommodation sends
        // Business, as 3), the car type id (SUV is 4), the rooms, and the sites expected.
        foreach (var (type, classOfService, carType, rooms, sites) in new[]
        {
            (PackageType.FlightAccom, new List<int> { 3 }, 0, 1, "GetawayMix, SkyFare Packages, TripBundle"),
            (PackageType.FlightCarAccom, null, 4, 1, "GetawayMix, TripBundle"),
            (PackageType.FlightCar, null, 4, 0, "SkyFare Packages, TripBundle")
        })
        {
            form.FormPackageType = type;
            form.OnPackageTypeChange();
            Assert.True(await form.Go());
            var request = (PackageSearchRequestData)form.PrepareRequestObject;
            Assert.Equal(type, request.IdPackageType);
            Assert.Equal(classOfService, request.IdsClassOfService);
            Assert.Equal(carType, request.IdCarType);
            // The drivers' age "30-65" is sent as 3, and only when a car is part of the package.
            Assert.Equal(carType == 0 ? 0 : 3, request.IdDriversAge);
            Assert.Equal(rooms, request.Rooms);
            // The hotel guests (two adults) with a hotel, else the flight travellers (one adult).
            Assert.Equal(rooms == 0 ? null : new[] { 18, 18 }, request.HotelTravelers?[2]);
            Assert.Equal(rooms == 0 ? new[] { 18 } : null, request.FlightTravellers?[2]);
            Assert.Equal("JFK", request.Origin.LocationInfo.Airport);
            Assert.Equal("FR", request.Destination.LocationInfo.CountryCode);
            // The origin date is 14 days out and the return 21, the dates the package form starts
            // with.
            Assert.Equal(Day(14), request.Origin.Date);
            Assert.Equal(Day(21), request.Destination.Date);
            Assert.Equal(sites, string.Join(", ", form.SettingsSiteModelList.Select(s => s.Title)));
            // Going back lets the next type start from the form.
            form.GoBackExecute();
        }

        var restored = new PackageForm();
        restored.InitFormParams();
        restored.RestoreQuery(form.CurrentSerializedForm);
        Assert.Equal(form.CurrentSerializedForm, restored.State);
        // The last type run, FlightCar, is the one restored; its Business class comes back even
        // though FlightCar sent no class ids.
        Assert.Equal(PackageType.FlightCar, restored.FormPackageType);
        Assert.Equal("Business", restored.FormClassOfService);
    }

    [Fact]
    public async Task RoomsStayInTheirLimitsAndCheckOutStaysAfterCheckIn()
    {
        TestPlatform.Reset();
        var form = await TestPlatform.OpenForm<FormHotelViewModel>(FormMode.Hotel);

        // Rooms stay between 1 and 8: decreasing from 1 does nothing, and ten increases stop at 8.
        Assert.Equal(1, form.FormRoomCount);
        form.DecreaseRoomsCount();
        Assert.Equal(1, form.FormRoomCount);
        for (var i = 0; i < 10; i++)
            form.IncreaseRoomsCount();
        Assert.Equal(8, form.FormRoomCount);

        Assert.Equal(DateTime.Today.AddDays(7), form.FormDepartureDate);
        Assert.Equal(DateTime.Today.AddDays(9), form.FormReturnDate);
        form.FormDepartureDate = DateTime.Today.AddDays(20);
        // Moving check-in to day 20 moves check-out to day 22; check-out may then fall from day 21
        // to day 50.
        Assert.Equal(DateTime.Today.AddDays(22), form.FormReturnDate);
        Assert.Equal(DateTime.Today.AddDays(21), form.MinReturnDate);
        Assert.Equal(DateTime.Today.AddDays(50), form.MaxReturnDate);
    }
}

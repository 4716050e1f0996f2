/*
 * Tests for the car and cruise forms. When a field is wrong, Go stops with a user message and
 * fetches no sites. When the fields are valid, a search picks the sites that serve the form and
 * builds a typed request and a search name. A saved search, restored into a new form, gives back
 * the same serialized form.
 */
using Fenrolix.Enums;
using Fenrolix.Models.LocationModels;
using Fenrolix.Models.Requests;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Form;
using MvvmCross;
using MvvmCross.Navigation;

namespace Fenrolix.Tests;

public class CarCruiseFormTests
{
    /// <summary>
    /// These subclasses give the tests access to GoExecuteAsync and SearchName. Their constructors
    /// resolve the navigation service through Mvx, so the container must already be set up.
    /// </summary>
    private class CarForm() : FormCarViewModel(Mvx.Resolve<IMvxNavigationService>())
    {
        public Task<bool> Go() => GoExecuteAsync();
        public string Name => SearchName;
    }

    private class CruiseForm() : FormCruiseViewModel(Mvx.Resolve<IMvxNavigationService>())
    {
        public Task<bool> Go() => GoExecuteAsync();
        public string Name => SearchName;
    }

    /// <summary>
    /// As the view does when a suggestion is picked.
    /// </summary>
    private static void PickUp(FormCarViewModel car, string code)
    {
        // Takes the first suggestion for the code. The formatted text is set equal to the field
        // text, and the ids are set after both. The last test shows that typing other text drops
        // the ids.
        var airport = AirportStore.FilterAirportsDependsAutofilled(code, null)[0];
        car.FormPickUpAutoFilledFormatted = car.FormPickUp = AirportStore.FormatAirportAndCity(airport);
        car.FormIdPickUpAirport = Airport.GetAirportId(airport);
        car.FormIdPickUpCity = Airport.GetCityId(airport);
    }

    private static async Task AssertGoStops(Task<bool> go, FormViewModel form, string message)
    {
        // A stopped Go returns false, shows the expected message last, and leaves the site list
        // empty, so no search was sent.
        Assert.False(await go);
        Assert.Equal(message, TestPlatform.UserInteraction.Messages.Last());
        Assert.Empty(form.SettingsSiteModelList);
    }

    [Fact]
    public async Task GoStopsAtTheFirstWrongFieldAndSendsNoSearch()
    {
        TestPlatform.Reset();
        var opened = await TestPlatform.OpenForm<FormCarViewModel>(FormMode.Car);
        // An empty pick-up keeps the plus button off, and any pick-up text turns it on.
        Assert.False(opened.ButtonPlusEnabled);
        opened.FormPickUp = "Miami";
        Assert.True(opened.ButtonPlusEnabled);

        // Each check after this one runs on the same fresh form and fixes only the field the
        // previous check complained about, so each message proves the order of the checks.
        var car = await TestPlatform.NewForm<CarForm>(() => CarStartSettingsStore.Instance);
        await AssertGoStops(car.Go(), car, "Pick-up location must be set");

        car.FormPickUp = "Miami";
        // Asking to return to a different place makes the drop-off required.
        car.FormReturnToDiffLocation = true;
        await AssertGoStops(car.Go(), car, "Drop-off location must be set");

        car.FormDropOff = "Orlando";
        car.FormDepartureDate = DateTime.Today.AddDays(-1);
        await AssertGoStops(car.Go(), car, "Pick-up date can't be in the past");

        car.FormDepartureDate = DateTime.Today.AddDays(5);
        car.FormReturnDate = DateTime.Today.AddDays(4);
        await AssertGoStops(car.Go(), car, "Drop-off date can't be before pick-up date");

        // A restored search may name a ship the settings no longer list.
        var cruise = await TestPlatform.NewForm<CruiseForm>(() => CruiseStartSettingsStore.Instance);
        cruise.FormCruiseShip = "Retired ship";
        await AssertGoStops(cruise.Go(), cruise, "Ship must be set");
    }

    [Fact]
    public async Task CarSearchReturnsToThePickUpAndGetsTheSitesItsFiltersLetThrough()
    {
        var car = await TestPlatform.NewForm<CarForm>(() => CarStartSettingsStore.Instance);
        PickUp(car, "LAX");
        car.FormCarTypeModels = "Minivan";
        car.FormChildSeat = true;

        // A pick-up moved past the drop-off takes the drop-off along.
        car.FormDepartureDate = car.FormReturnDate.AddDays(1);
        // For example, if the drop-off was on day D, the pick-up moves to D+1 and the drop-off to
        // D+4.
        Assert.Equal(car.FormDepartureDate.AddDays(3), car.FormReturnDate);

        Assert.True(await car.Go());

        // WheelSnap rents car types 1 to 4 only.
        Assert.Equal(new[] { "DriveDeal", "RentARide Hub" }, car.SettingsSiteModelList.Select(s => s.Title));
        var request = (CarSearchRequestData)car.PrepareRequestObject;
        Assert.Equal(car.FormDepartureDate.ToString("yyyy-MM-dd"), request.PickUp.Date);
        Assert.Equal(car.FormReturnDate.ToString("yyyy-MM-dd"), request.DropOff.Date);
        // With no different drop-off, the request's drop-off copies the pick-up's text, airport id
        // and airport code.
        Assert.Equal((car.FormPickUp, car.FormIdPickUpAirport, "LAX"), (request.DropOff.Location, request.DropOff.IdLocationAirport, request.DropOff.LocationInfo.Airport));
        Assert.Equal((true, true, false), (request.IsSameDropOff, request.IsChildSeat, request.IsInfantSeat));
        // Noon, Minivan, the first age.
        Assert.Equal((4, 4, 5, 1), (request.PickUp.IdTime, request.DropOff.IdTime, request.IdCarType, request.IdDriversAge));
        // The search name is the pick-up code followed by the request's pick-up date.
        Assert.Equal("LAX, " + request.PickUp.Date, car.Name);

        // Typing over the picked place drops its ids.
        car.FormPickUp = "Los Angeles downtown";
        // Only the pick-up airport id is checked here.
        Assert.Null(car.FormIdPickUpAirport);
    }

    [Fact]
    public async Task CruiseSearchSendsTheChosenIdsAndADayOfTheMonth()
    {
        var cruise = await TestPlatform.NewForm<CruiseForm>(() => CruiseStartSettingsStore.Instance);
        cruise.FormCruiseDay = "31";
        cruise.FormCruiseDepartureMonth = "February 2027";
        // February 2027 has 28 days, so rebuilding the cruise data gives 28 days. The day 31 no
        // longer exists and falls back to "1".
        cruise.ChangeCruiseData();
        Assert.Equal(28, cruise.CruiseDayList.Count);
        Assert.Equal("1", cruise.FormCruiseDay);

        cruise.FormCruiseDay = "14";
        cruise.FormCruiseLength = "6-9 nights";
        cruise.FormCruiseDeparturePort = "Southampton";
        cruise.FormAnyoneOver55 = true;
        Assert.True(await cruise.Go());

        Assert.Equal(new[] { "HarborBound", "SeaBerth", "WaveCruise" }, cruise.SettingsSiteModelList.Select(s => s.Title));
        var request = (CruiseSearchRequestData)cruise.PrepareRequestObject;
        // The month goes out as "yyyy-MM" and the day as a number. The other values are the ids of
        // the chosen entries in the cruise settings.
        Assert.Equal((1, 2, "2027-02", 14, 1, 1, 4, true), (request.IdCruiseDestination, request.IdCruiseLength, request.CruiseDepartureMonth,
            request.CruiseDay, request.IdCruiseLine, request.IdCruiseShip, request.IdCruiseDeparturePort, request.IsAnyoneOver55));
        // The name joins the destination, the length and the month. Here the destination was never
        // set by the test.
        Assert.Equal("Caribbean, 6-9 nights, February 2027", cruise.Name);
    }

    [Fact]
    public async Task RestoringASavedSearchGivesItsFieldsBack()
    {
        var car = await TestPlatform.NewForm<CarForm>(() => CarStartSettingsStore.Instance);
        PickUp(car, "SFO");
        car.FormReturnToDiffLocation = true;
        car.FormDropOffAutoFilledFormatted = car.FormDropOff = "Oakland, CA, US";
        car.FormDepartureDate = DateTime.Today.AddDays(20);
        car.FormReturnDate = DateTime.Today.AddDays(30);
        car.FormPickUpTime = "9:00 AM";
        car.FormDropOffTime = "6:00 PM";
        car.FormCarTypeModels = "SUV";
        car.FormDriversAge = "30-65";
        car.FormInfantSeat = car.FormChildSeat = car.FormSkiRack = car.FormSnowChains = car.FormNavigationSystem = true;
        Assert.True(await car.Go());

        // The restored form is built directly, with no platform call, and its parameters are
        // initialized before the saved query is restored into it.
        var restoredCar = new CarForm();
        restoredCar.InitFormParams();
        restoredCar.RestoreQuery(car.CurrentSerializedForm);
        Assert.True(await restoredCar.Go());
        // A search must still run after the restore, and the form must serialize exactly as the
        // one it came from.
        Assert.Equal(car.CurrentSerializedForm, restoredCar.CurrentSerializedForm);

        var cruise = await TestPlatform.NewForm<CruiseForm>(() => CruiseStartSettingsStore.Instance);
        cruise.FormCruiseDestination = "Alaska";
        cruise.FormCruiseLength = "10-14 nights";
        cruise.FormCruiseDeparturePort = "Seattle";
        cruise.FormCruiseDepartureMonth = "April 2027";
        cruise.ChangeCruiseData();
        // The day is set after the month's data is rebuilt, because the rebuild can reset the day,
        // as the previous test shows with February.
        cruise.FormCruiseDay = "30";
        cruise.FormCruiseLine = "Northstar Voyages";
        cruise.FormCruiseShip = "Northstar Aurora";
        cruise.FormAnyoneOver55 = true;
        Assert.True(await cruise.Go());

        var restoredCruise = new CruiseForm();
        restoredCruise.InitFormParams();
        restoredCruise.RestoreQuery(cruise.CurrentSerializedForm);
        Assert.True(await restoredCruise.Go());
        Assert.Equal(cruise.CurrentSerializedForm, restoredCruise.CurrentSerializedForm);
    }
}

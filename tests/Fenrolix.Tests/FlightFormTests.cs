/*
 * Drives the flight search form's view model through the test platform. Each test builds a small
 * subclass that exposes the protected Go step, the serialized state and the steps of opening a
 * site. It fills the form the way the view would, then checks the validation messages, the request
 * sent, the sites offered, the navigation stack and the restored state. Leg 1 is always filled
 * through PickLeg1, so the airport code, the airport id and the shown text agree. Tests share
 * static state (TestPlatform messages, Helpers.Settings, App fields, RecentSitesStore, an
 * environment variable), so each one begins with TestPlatform.NewForm or TestPlatform.Reset.
 */
using Fenrolix.Enums;
using Fenrolix.EventArguments;
using Fenrolix.Models.LocationModels;
using Fenrolix.Models.Requests;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Form;
using MvvmCross;
using MvvmCross.Navigation;

namespace Fenrolix.Tests;

public class FlightFormTests
{
    /// <summary>
    /// The flight form with Go and the steps of opening a site (as GoNext takes them, without its
    /// connection check) at hand.
    /// </summary>
    private class FlightForm() : FormFlightViewModel(Mvx.Resolve<IMvxNavigationService>())
    {
        /// <summary>
        /// The tests read what Go did from this bool together with the messages, the request and
        /// the site lists it leaves behind; false means validation or a running search stopped it.
        /// </summary>
        public Task<bool> Go() => GoExecuteAsync();

        /// <summary>
        /// Lets a restored form's state be compared with the source form's CurrentSerializedForm.
        /// </summary>
        public string State => SerializedForm;

        /// <summary>
        /// The title must match exactly one site in SettingsSiteModelList, which a successful Go
        /// fills; otherwise Single throws.
        /// </summary>
        public void OpenSite(string title)
        {
            SetFormIdSettingsSite(SettingsSiteModelList.Single(s => s.Title == title).Id);
            AddSitesToPrepareFormSearchRequestData();
            // The price-alert and screen-stack tests read RecentSitesStore after this call to find
            // the saved search and its sites.
            SaveSearch();
        }
    }

    /// <summary>
    /// As the view does on picking suggestions: code, airport id, then the suggestion's text.
    /// </summary>
    private static void PickLeg1(FlightForm form, string from, string to)
    {
        // Index 0 takes the first suggestion, so the typed text must bring the intended airport up
        // first; an empty list throws here.
        var airport = AirportStore.FilterAirportsDependsAutofilled(from, null)[0];
        form.FormFlyingFromAutoFilledFormatted = AirportStore.FormatAirport(airport);
        form.FormFlyingFrom = airport.Code;
        form.FormIdFlyingFromAirport = Airport.GetAirportId(airport);
        // The Tmp field gets the formatted text last, and the restore test expects FormFlyingToTmp
        // to come back as exactly this text.
        form.FormFlyingFromTmp = form.FormFlyingFromAutoFilledFormatted;

        airport = AirportStore.FilterAirportsDependsAutofilled(to, null)[0];
        form.FormFlyingToAutoFilledFormatted = AirportStore.FormatAirport(airport);
        form.FormFlyingTo = airport.Code;
        form.FormIdFlyingToAirport = Airport.GetAirportId(airport);
        form.FormFlyingToTmp = form.FormFlyingToAutoFilledFormatted;
    }

    /// <summary>
    /// Dates are compared as yyyy-MM-dd strings, both in trip info and inside the site URLs.
    /// </summary>
    private static string Day(DateTime date) => date.ToString("yyyy-MM-dd");

    [Fact]
    public async Task GoStopsAtTheFirstWrongFieldAndSendsNothing()
    {
        var form = await TestPlatform.NewForm<FlightForm>(() => FlightStartSettingsStore.Instance);

        // Each failing Go must leave no request, no offered sites and no web-view sites, and must
        // raise exactly one message, which is returned; Messages is cleared first so an earlier
        // message can't count.
        async Task<string> GoError()
        {
            TestPlatform.UserInteraction.Messages.Clear();
            Assert.False(await form.Go());
            Assert.Null(form.PrepareRequestObject);
            Assert.Empty(form.SettingsSiteModelList);
            Assert.Empty(form.ResultSiteModelListToOpenWebView);
            return Assert.Single(TestPlatform.UserInteraction.Messages);
        }

        // Nothing has been picked yet, so the origin check fails before any other.
        Assert.Equal("Flight From must be set", await GoError());

        PickLeg1(form, "JFK", "LAX");
        // The lower-case text "jfk" is still treated as the same airport as the picked JFK.
        form.FormFlyingToTmp = "jfk";
        Assert.Equal("Flight From and To must be different", await GoError());

        // Picking again restores a valid To, so only the date set next is wrong.
        PickLeg1(form, "JFK", "LAX");
        form.FormReturnDate = form.FormDepartureDate.AddDays(-1);
        Assert.Equal("Flight return date can't be before the departure date", await GoError());

        // The return date set above now falls after this departure, so only the past-date check
        // remains to fail.
        form.FormDepartureDate = DateTime.Today.AddDays(-1);
        Assert.Equal("Flight departure date can't be in the past", await GoError());

        // A leg counts only on a multi-city search, and only while it is on.
        form.FormDepartureDate = DateTime.Today;
        form.Flight2Enabled = true;
        form.SetFormFlightType((int)FlightType.MultiCity);
        Assert.Equal("Second Flight From must be set", await GoError());

        // Turning leg 2 off removes its error while the type stays multi-city.
        form.Flight2Enabled = false;
        // With adults at zero and no senior counted, the traveller check is the last one to fail.
        form.FormFlightTravelersTypes.Single(t => t.IsAdult).Count = 0;
        Assert.Equal("At least one adult or senior must travel", await GoError());
    }

    [Fact]
    public async Task GoDuringARunningSearchLeavesGoOffUntilThatSearchEnds()
    {
        var form = await TestPlatform.NewForm<FlightForm>(() => FlightStartSettingsStore.Instance);
        PickLeg1(form, "JFK", "LAX");
        // The variable delays the test server's search, so the second Go, 500 ms later, lands
        // while the first is still running.
        Environment.SetEnvironmentVariable("FENROLIX_SERVER_SEARCH_DELAY", "2");
        try
        {
            var running = form.Go();
            await Task.Delay(500);
            // A second Go during a search returns false at once and leaves the button off.
            Assert.False(await form.Go());
            Assert.False(form.GoButtonEnabled);
            // The first search still completes, and only its end turns Go back on.
            Assert.True(await running);
            Assert.True(form.GoButtonEnabled);
        }
        finally
        {
            // Cleared in finally so later tests are not slowed even when an assertion fails.
            Environment.SetEnvironmentVariable("FENROLIX_SERVER_SEARCH_DELAY", null);
        }
    }

    [Fact]
    public async Task GoSendsTheTripsOfEachFlightTypeAndOffersTheSitesServingIt()
    {
        var form = await TestPlatform.NewForm<FlightForm>(() => FlightStartSettingsStore.Instance);
        PickLeg1(form, "JFK", "LAX");
        form.FormClassOfService = "Business";
        form.FormNonStop = true;
        form.FormFlightTravelersTypes.Single(t => t.IsSenior).Count = 1;
        form.FormFlightTravelersTypes.Single(t => t.IsChild).Count = 1;
        // This ChildAges row's Count of 5 becomes the child's age, which gives the key 1 entry
        // "1:5" next to adult "2:18" and senior "3:65" in the request.
        form.FormFlightTravelersTypes.Add(new Models.TravelerType { Id = 9001, IdTravelerType = Models.TravelerType.ChildAges, Count = 5, Title = "Child 1 Age" });
        var departure = Day(form.FormDepartureDate);

        // Sets the type, requires Go to succeed with exactly these site titles in this order, goes
        // back to the form, then checks the fields every flight type shares and returns the
        // request for type-specific checks.
        async Task<FlightSearchRequestData> Go(FlightType type, params string[] sites)
        {
            form.SetFormFlightType((int)type);
            Assert.True(await form.Go());
            Assert.Equal(sites, form.SettingsSiteModelList.Select(s => s.Title));
            // Returning to the form lets the next type be tried; PrepareRequestObject can still be
            // read afterwards.
            form.GoBackExecute();
            var request = (FlightSearchRequestData)form.PrepareRequestObject;
            Assert.Equal((int)type, request.IdFlightType);
            Assert.True(request.IsNonStop);
            // The class of service "Business" is sent as id 3.
            Assert.Equal(new[] { 3 }, request.IdsClassOfService);
            // One age per traveller, keyed by the traveller type's id.
            Assert.Equal(new[] { "1:5", "2:18", "3:65" }, request.Travellers.OrderBy(t => t.Key).Select(t => $"{t.Key}:{string.Join(",", t.Value)}"));
            Assert.Equal("JFK", request.TripInfo[0].FromLocationInfo.Airport);
            Assert.Equal("US", request.TripInfo[0].ToLocationInfo.CountryCode);
            Assert.Equal(form.FormIdFlyingToAirport, request.TripInfo[0].IdToAirport);
            return request;
        }

        var roundTrip = await Go(FlightType.RoundTrip, "AirHopper", "JetCompare", "SkyFare");
        // A round trip sends the outbound leg and a reversed return leg on the return date.
        Assert.Equal(new[] { $"JFK-LAX {departure}", $"LAX-JFK {Day(form.FormReturnDate)}" }, roundTrip.TripInfo.Select(t => $"{t.From}-{t.To} {t.Date}"));
        // The server filled the site's address from the request it got.
        Assert.EndsWith($"/flights/JFK-LAX/{departure}?return={Day(form.FormReturnDate)}&nonstop=true",
            form.ResultSiteModelListToOpenWebView.Single(s => s.SiteName == "skyfare").Url);

        // The child age row's random id is no part of the search's known form.
        Assert.DoesNotContain("9001", form.CurrentLessSerializedForm);

        // The same form switched to one way keeps only the outbound leg.
        var oneWay = await Go(FlightType.OneWay, "AirHopper", "JetCompare", "SkyFare");
        Assert.Equal(new[] { $"JFK-LAX {departure}" }, oneWay.TripInfo.Select(t => $"{t.From}-{t.To} {t.Date}"));

        // Legs 2 and 3 typed without picking an airport; legs 4 and 5 off.
        form.Flight2Enabled = form.Flight3Enabled = true;
        // Legs 2 and 3 get only typed text, so their trips carry the codes but no airport ids, as
        // the null IdFromAirport below shows.
        form.FormFlyingFrom2Tmp = "LAX";
        form.FormFlyingTo2Tmp = "SFO";
        form.FormFlyingFrom3Tmp = "SFO";
        form.FormFlyingTo3Tmp = "ORD";
        // JetCompare is not offered for multi-city searches.
        var multiCity = await Go(FlightType.MultiCity, "AirHopper", "SkyFare");
        Assert.Equal(new[] { $"JFK-LAX {departure}", $"LAX-SFO {Day(form.FormFlight2DepartureDate)}", $"SFO-ORD {Day(form.FormFlight3DepartureDate)}" },
            multiCity.TripInfo.Select(t => $"{t.From}-{t.To} {t.Date}"));
        Assert.Null(multiCity.TripInfo[1].IdFromAirport);

        // The sites' filters count too: SkyFare takes no searches from France.
        Helpers.Settings.CurrentLocationCountry = "FR";
        await Go(FlightType.MultiCity, "AirHopper");
    }

    [Fact]
    public async Task EachLegDepartsNoEarlierThanTheLegBefore()
    {
        TestPlatform.Reset();
        var form = await TestPlatform.OpenForm<FormFlightViewModel>(FormMode.Flight);
        var today = DateTime.Today;

        Assert.Equal(new[] { 7, 14, 21, 28, 35 }, new[] { form.FormDepartureDate, form.FormFlight2DepartureDate, form.FormFlight3DepartureDate,
            form.FormFlight4DepartureDate, form.FormFlight5DepartureDate }.Select(d => (d - today).Days));
        // Each leg's minimum is the previous leg's date, and every maximum is today plus 330 days.
        Assert.Equal(new[] { form.FormDepartureDate, form.FormFlight2DepartureDate, form.FormFlight3DepartureDate, form.FormFlight4DepartureDate },
            new[] { form.Min2DepartureDate, form.Min3DepartureDate, form.Min4DepartureDate, form.Min5DepartureDate });
        Assert.All(new[] { form.Max2DepartureDate, form.Max3DepartureDate, form.Max4DepartureDate, form.Max5DepartureDate },
            d => Assert.Equal(today.AddDays(330), d));

        // Leg 1 moved past leg 3 takes legs 2 and 3 along; leg 4 is still later.
        form.FormDepartureDate = today.AddDays(22);
        Assert.Equal(today.AddDays(22), form.FormFlight2DepartureDate);
        Assert.Equal(today.AddDays(22), form.FormFlight3DepartureDate);
        Assert.Equal(today.AddDays(28), form.FormFlight4DepartureDate);
        // Leg 4 keeps its day 28, but its minimum follows leg 3 to day 22.
        Assert.Equal(today.AddDays(22), form.Min4DepartureDate);

        // Moving leg 1 earlier pulls no later leg back; only leg 2's minimum drops to today.
        form.FormDepartureDate = today;
        Assert.Equal(today.AddDays(22), form.FormFlight2DepartureDate);
        Assert.Equal(today, form.Min2DepartureDate);
    }

    [Fact]
    public async Task ASavedStateGivesTheSameFormBack()
    {
        var form = await TestPlatform.NewForm<FlightForm>(() => FlightStartSettingsStore.Instance);
        PickLeg1(form, "JFK", "LAX");
        form.SetFormFlightType((int)FlightType.MultiCity);
        form.FormClassOfService = "First";
        form.FormNonStop = true;
        form.Flight3Enabled = form.Flight2Enabled = true;
        form.FormFlyingFrom2Tmp = "LAX";
        form.FormFlyingTo2Tmp = "SFO";
        form.FormFlyingFrom3Tmp = "SFO";
        form.FormFlyingTo3Tmp = "ORD";
        // Leg 3 is moved two days so the restore has to carry a date that is not a default.
        form.FormFlight3DepartureDate = form.FormFlight3DepartureDate.AddDays(2);
        Assert.True(await form.Go());
        // What is only shown is left out of the state the search is known by.
        Assert.DoesNotContain("Kennedy", form.CurrentLessSerializedForm);

        // A fresh form that is only initialised shows the restore working without the source
        // form's history.
        var restored = new FlightForm();
        restored.InitFormParams();
        // The full serialized form is restored, not the less-serialized one, which leaves out what
        // is only shown.
        restored.RestoreQuery(form.CurrentSerializedForm);

        Assert.Equal(form.CurrentSerializedForm, restored.State);
        Assert.Equal((int)FlightType.MultiCity, restored.FormFlightType);
        Assert.Equal(form.FormIdFlyingFromAirport, restored.FormIdFlyingFromAirport);
        // The formatted text comes back in the Tmp field, the one the view shows.
        Assert.Equal(form.FormFlyingToAutoFilledFormatted, restored.FormFlyingToTmp);
        Assert.Equal("SFO", restored.FormFlyingFrom3Tmp);
        Assert.Equal(form.FormFlight3DepartureDate, restored.FormFlight3DepartureDate);
    }

    [Fact]
    public async Task APriceAlertOpensItsSearchOnTheSiteItNamesThenUnlocksTheView()
    {
        var form = await TestPlatform.NewForm<FlightForm>(() => FlightStartSettingsStore.Instance);
        PickLeg1(form, "JFK", "LAX");
        Assert.True(await form.Go());
        form.OpenSite("SkyFare");
        // JetCompare is opened last, and it is the site the alert below names by its lower-case
        // site name.
        form.OpenSite("JetCompare");
        // The saved search's Id and FormHash are what the alert must reproduce on the new form.
        var search = RecentSitesStore.LastQuery((int)FormMode.Flight);

        App.IdQuery = search.Id;
        App.SiteNamePersistant = "jetcompare";
        // These App fields are set the way a price alert leaves them before the form appears: the
        // query id, the site name, and web views allowed.
        App.DoNotOpenWebView = false;
        var opened = new FlightForm();
        opened.InitFormParams();
        var idQueries = new List<int>();
        // The form raises this event twice: first with the alert's query id, then with 0, which is
        // also left in App.IdQuery.
        opened.OnSetIdQuery += (_, e) => idQueries.Add(((CommonEventArgs)e).IdQuery);
        var webViews = false;
        opened.OpenWebViews = _ => webViews = true;
        opened.ViewAppear();
        // ViewAppear finishes its work asynchronously, so the test waits until both events arrive
        // or 10000 ms pass; the asserts then catch a timeout.
        SpinWait.SpinUntil(() => idQueries.Count == 2, 10000);

        Assert.Equal(new[] { search.Id, 0 }, idQueries);
        Assert.Equal(0, App.IdQuery);
        Assert.Equal("LAX", opened.FormFlyingTo);
        Assert.Equal(search.FormHash, opened.CurrentFormHash);
        // Only the named site is among the search's sites, and navigation ends on the web views.
        var site = RecentSitesStore.SearchSite(Assert.Single(opened.SearchSiteIds));
        Assert.Equal("JetCompare", site.Title);
        Assert.Equal(Navigation.FormWebViews, opened.NavigationObjects.Last().NavigationType);
        Assert.True(webViews);
    }

    [Fact]
    public async Task TheScreenStackFollowsGoASiteMyPicksHistoryAndBack()
    {
        var form = await TestPlatform.NewForm<FlightForm>(() => FlightStartSettingsStore.Instance);
        var shown = new List<string>();
        form.OpenForm = () => shown.Add("form");
        form.OpenSelectSites = () => shown.Add("sites");
        form.OpenWebViews = _ => shown.Add("web " + string.Join(",", form.SearchSiteIds));
        form.OpenMyPicks = () => shown.Add("my picks");
        form.OpenHistoryAction = () => shown.Add("history");
        // Navigation types from the bottom of the stack to the top.
        Navigation[] Stack() => form.NavigationObjects.Select(n => n.NavigationType).ToArray();
        PickLeg1(form, "JFK", "LAX");

        Assert.True(await form.Go());
        // A successful Go pushes the site list over the form.
        Assert.Equal(new[] { Navigation.Form, Navigation.FormSites }, Stack());
        form.OpenSite("SkyFare");
        var skyFare = form.SearchSiteIds.Single();
        // With a site chosen, GoNextMyPicks pushes the web views.
        form.GoNextMyPicksCommand.Execute(null);
        Assert.Equal(new[] { Navigation.Form, Navigation.FormSites, Navigation.FormWebViews }, Stack());
        // The result site for SkyFare's settings id carries the route the server built.
        var site = await form.GetResultSiteById(RecentSitesStore.SearchSite(skyFare).IdSettingsSite);
        Assert.Contains("/flights/JFK-LAX/", site.Url);

        // The first MyPicks call opens the picks screen, where SkyFare is the only recent site for
        // this mode; the second call closes it, since the stack after it has no FormMyPicks.
        form.MyPicksCommand.Execute(null);
        Assert.Equal(Navigation.FormMyPicks, Stack().Last());
        Assert.Equal("SkyFare", Assert.Single(RecentSitesStore.SearchSitesFromRecentSitesStore(form.FormModeId)).Title);
        form.MyPicksCommand.Execute(null);
        form.HistoryQueryPlagin.Execute(null);
        Assert.Equal(new[] { Navigation.Form, Navigation.FormSites, Navigation.FormWebViews, Navigation.HistoryView }, Stack());

        // A search picked in the history refills the form.
        form.FormFlyingToTmp = "SFO";
        // Leaving the history screen returns to the web views; the restore then overwrites the SFO
        // typed above with the saved LAX.
        form.GoBackExecute();
        form.RestoreQuery(RecentSitesStore.SearchList(form.FormModeId).Single().State);
        Assert.Equal("LAX", form.FormFlyingTo);

        // GoBackExecute returns false while there is a screen to go back to (the sites, then the
        // form) and true once the form is at the bottom.
        Assert.False(form.GoBackExecute());
        Assert.False(form.GoBackExecute());
        Assert.True(form.GoBackExecute());
        var web = "web " + skyFare;
        // Every screen shown is recorded in order; the web views reopen after my picks and after
        // history.
        Assert.Equal(new[] { "sites", web, "my picks", web, "history", web, "sites", "form" }, shown);
    }

    [Fact]
    public async Task GoUpdatesOutdatedSettingsAndTriesOnceMore()
    {
        var form = await TestPlatform.NewForm<FlightForm>(() => FlightStartSettingsStore.Instance);
        PickLeg1(form, "JFK", "LAX");
        // The server now reports settings version 2, so the first Go must update the stored
        // settings and send the search again.
        TestPlatform.SetServerSettingsVersion(FormMode.Flight, 2);

        Assert.True(await form.Go());

        Assert.Equal(2, FlightStartSettingsStore.Instance.SettingsVersion);
        Assert.Equal(2, ((FlightSearchRequestData)form.PrepareRequestObject).SettingsVersion);
        Assert.NotEmpty(form.SettingsSiteModelList);
        // The retry is silent: no message reaches the user.
        Assert.Empty(TestPlatform.UserInteraction.Messages);
    }
}

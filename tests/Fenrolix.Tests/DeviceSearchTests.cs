/*
 * Runs each search form (flight, hotel, car, cruise and package) on the device host the way a user
 * does. It sends Do commands, waits for screen text, and asserts the URL a chosen site opens with,
 * the sites offered, the form checks, history, picks, sharing and cancelling. The helpers build on
 * one another: FlightForm types JFK–LAX, FlightSites adds Go, and OpenSkyFare opens the site at
 * index 2 and handles the help overlay. Until wraps TestPlatform.Until with an assertion, so a
 * missing text fails with the whole screen in the message. The last test skips the UI and calls
 * the settings store concurrently against a freshly migrated database.
 */
using static Fenrolix.Host.Program;

namespace Fenrolix.Tests;

/// <summary>
/// The search jobs on the device stand-in, touched as a user does through the device host.
/// </summary>
public class DeviceSearchTests
{
    /// <summary>The screen once it shows the text (a form opens after its settings come from the server).</summary>
    private static string Until(string text, string command = "screen")
    {
        var screen = TestPlatform.Until(text, command);
        // The result is checked again, so a text that never appears fails here, with the screen in
        // the message, instead of at a later step.
        Has(screen, text);
        return screen;
    }

    /// <summary>The flight form with JFK–LAX typed in.</summary>
    private static void FlightForm()
    {
        TestPlatform.StartApp();
        Until("textFlyingFrom", "tap btn_profit");
        // Each airport step waits for the suggestion the typed code brings, so the next field is
        // not filled before the lookup answers.
        Until("(JFK)", "type textFlyingFrom JFK");
        Until("(LAX)", "type textFlyingTo LAX");
    }

    /// <summary>A flight search JFK–LAX with its site list shown and the help overlay left.</summary>
    private static string FlightSites()
    {
        FlightForm();
        return Until("tv_item", "tap btn_go");
    }

    private static string OpenSkyFare()
    {
        FlightSites();
        // The help overlay is handled around the site pick: its box is ticked first, and its
        // container is tapped once the page shows.
        Do("tap cb_dont_show_again");
        var screen = Until("url=", "pick rv_settings_sites 2");
        Do("tap containerDialogHelp");
        return screen;
    }

    /// <summary>
    /// The failure message carries the whole screen, so a failing run shows what was there.
    /// </summary>
    private static void Has(string screen, string text) => Assert.True(screen.Contains(text), $"no {text} on the screen:\n{screen}");

    /// <summary>
    /// Any "error:" text anywhere on the screen fails the test.
    /// </summary>
    private static void NoErrors(string screen) => Assert.DoesNotContain("error:", screen);

    [Fact]
    public void EachHomeButtonOpensItsForm()
    {
        TestPlatform.StartApp();
        // Each home button is paired with a field that only its form shows.
        foreach (var (button, field) in new[] { ("btn_profit", "textFlyingFrom"), ("btn_ttb", "Hotel_EditText_Location"), ("btn_cfd", "fl_fcl_et_from"), ("btn_dtf", "spinner_form_cruise_destination"), ("btn_ussd", "e_picker_from") })
        {
            NoErrors(Until(field, "tap " + button));
            // Back must return home, which is recognised by btn_ussd.
            Until("btn_ussd", "back");
        }
    }

    [Fact]
    public void RoundTripWithPickedDatesShowsTheSitesAndOpensTheSearchUrl()
    {
        FlightForm();
        Do("tap lDeparture");
        // The date goes to the picker that lDeparture opened; the departure field must then read
        // February 3, 2027.
        var dated = Do("date 2027-02-03");
        Do("tap lReturn");
        Do("date 2027-02-10");
        var sites = Until("tv_item", "tap btn_go");
        var web = Until("url=", "pick rv_settings_sites 2");

        Has(dated, "\"February 3, 2027\"");
        Has(sites, "\"SkyFare\"");
        // The URL carries both picked dates in ISO form, and nonstop=false.
        Has(web, "url=https://www.skyfare.example/flights/JFK-LAX/2027-02-03?return=2027-02-10&nonstop=false");
    }

    [Fact]
    public void MultiCityChecksTheSecondLegThenSearchesBoth()
    {
        TestPlatform.StartApp();
        Until("textFlyingFrom", "tap btn_profit");
        Do("tap InflinerFormFlight_BtnMultiCity");
        Until("(JFK)", "type textFlyingFrom JFK");
        Until("(LAX)", "type textFlyingTo LAX");
        Do("tap InflinerFormFlight_BtnMultiCityPlus");
        // Go with the second leg's From empty must be refused with a dialog naming that field; OK
        // closes it.
        var check = Until("dialog:", "tap btn_go");
        Do("tap OK");
        Do("type form_flying_from_2_edit_text LAX");
        // Waits until the first suggestion ("- 0:") is listed before picking it.
        Until("- 0:", "type form_flying_to_2_edit_text ORD");
        Do("pick form_flying_to_2_edit_text 0");
        var sites = Until("tv_item", "tap btn_go");

        Has(check, "dialog: Second Flight From must be set");
        Has(sites, "\"AirHopper\"");
        // JetCompare, which the single-leg JFK–LAX search offers, must not be offered for this
        // multi-city search.
        Assert.DoesNotContain("\"JetCompare\"", sites);
    }

    [Fact]
    public void FormChecksAnswerAnEmptyOrRepeatedAirportAndShowNoSites()
    {
        TestPlatform.StartApp();
        Until("textFlyingFrom", "tap btn_profit");
        // Typing nothing clears the From field, so Go meets an empty airport.
        Do("type textFlyingFrom");
        var empty = Until("dialog:", "tap btn_go");
        Do("tap OK");
        Until("(JFK)", "type textFlyingFrom JFK");
        // The same airport in both fields; the step waits until To shows the New York suggestion.
        Until("textFlyingTo \"New York", "type textFlyingTo JFK");
        var same = Until("dialog:", "tap btn_go");

        Has(empty, "dialog: Flight From must be set");
        Has(same, "dialog: Flight From and To must be different");
        // A refused search must not open the site list.
        Assert.DoesNotContain("rv_settings_sites", same);
    }

    [Fact]
    public void HotelSearchSendsLocationDatesAndRooms()
    {
        TestPlatform.StartApp();
        Until("Hotel_EditText_Location", "tap btn_ttb");
        Until("Paris, FR", "type Hotel_EditText_Location Paris");
        // Index 2 is the suggestion the URL shows as "Paris, FR". increment raises rooms to 2, and
        // only checkout is picked, so checkin stays at the form's 2026-12-21.
        Do("pick Hotel_EditText_Location 2");
        Do("tap increment");
        Do("tap SecondDateContainer");
        Do("date 2026-12-26");
        Until("tv_item", "tap btn_go");
        var web = Until("url=", "pick rv_settings_sites 2");

        Has(web, "url=https://www.staynest.example/hotels/Paris%2C%20FR?checkin=2026-12-21&checkout=2026-12-26&rooms=2");
    }

    [Fact]
    public void CarSearchWantsTheOtherReturnPlaceThenSearches()
    {
        TestPlatform.StartApp();
        Until("fl_fcl_et_from", "tap btn_cfd");
        Until("(LAX)", "type fl_fcl_et_from LAX");
        // Ticking return-elsewhere makes a drop-off place required, so Go without one is refused.
        Do("tap fl_fcl_cb_return_diff_location");
        var check = Until("dialog:", "tap btn_go");
        Do("tap OK");
        Until("- 0:", "type fl_fcl_et_to ORD");
        Do("pick fl_fcl_et_to 0");
        Do("pick sp_driver_age 1");
        Until("tv_item", "tap btn_go");
        var web = Until("url=", "pick rv_settings_sites 1");

        Has(check, "dialog: Drop-off location must be set");
        Has(web, "url=https://www.rentaride.example/rent?at=");
        // The at= value is not pinned. The dates are the form's defaults, since none were picked.
        Has(web, "&from=2026-12-21&until=2026-12-24");
    }

    [Fact]
    public void CruiseSearchSendsThePickedSpinners()
    {
        TestPlatform.StartApp();
        Until("spinner_form_cruise_destination", "tap btn_dtf");
        // Index 1 of each spinner appears in the URL as dest=2, len=2, line=2, and as month
        // 2027-02.
        Do("pick spinner_form_cruise_destination 1");
        Do("pick spinner_form_cruise_length 1");
        Do("pick spinner_form_cruise_departure_month 1");
        Do("pick spinner_form_cruise_line 1");
        Until("tv_item", "tap btn_go");
        var web = Until("url=", "pick rv_settings_sites 2");

        Has(web, "url=https://www.wavecruise.example/cruises?dest=2&len=2&month=2027-02&line=2");
    }

    [Fact]
    public void PackageTabsChangeTheFieldsAndTheSitesOffered()
    {
        TestPlatform.StartApp();
        Until("e_picker_from", "tap btn_ussd");
        Do("type e_picker_from JFK");
        // Waits until a third suggestion ("- 2:") exists before picking it.
        Until("- 2:", "type e_picker_to Paris");
        Do("pick e_picker_to 2");
        // Switching to flight+hotel must drop the car-type field and offer package sites, and the
        // URL must carry type=1.
        var flightHotel = Do("tap t_package_flight_hotel");
        var sites = Until("tv_item", "tap btn_go");
        var web = Until("url=", "pick rv_settings_sites 2");

        Assert.DoesNotContain("spinner_car_type", flightHotel);
        Has(sites, "\"SkyFare Packages\"");
        Has(web, "url=https://www.tripbundle.example/packages/");
        Has(web, "&type=1");
    }

    [Fact]
    public void TheFilterNarrowsTheSitesAndPlusAddsAnother()
    {
        FlightSites();
        // "sky" keeps SkyFare and drops JetCompare. Typing an empty filter then restores the full
        // list before a site is picked.
        var filtered = Do("type edit_search sky");
        Do("type edit_search ");
        Do("tap cb_dont_show_again");
        Until("url=", "pick rv_settings_sites 2");
        Do("tap containerDialogHelp");
        // Plus reopens the site list, so a second site is added to this search.
        Do("tap container_bottom_menu_plus");
        var second = Until("url=https://www.jetcompare", "pick rv_settings_sites 1");

        Has(filtered, "\"SkyFare\"");
        Assert.DoesNotContain("\"JetCompare\"", filtered);
        Has(second, "left_txtWebTitle \"JetCompare\"");
    }

    [Fact]
    public void SitesSwitchByDropDownAndSwipeAndShowInTwoPanes()
    {
        OpenSkyFare();
        // With one site opened, the two-pane button must not add a right pane.
        var alone = Do("tap left_btnWebTwo");
        Do("tap container_bottom_menu_plus");
        Until("url=https://www.jetcompare", "pick rv_settings_sites 1");
        Do("tap left_btnSitesDropDown");
        var dropped = Until("left_txtWebTitle \"SkyFare\"", "pick left_recyclerView_sites 0");
        // Swiping left moves from SkyFare to JetCompare before both are shown side by side.
        var swiped = Until("left_txtWebTitle \"JetCompare\"", "swipe left");
        var two = Do("tap left_btnWebTwo");

        Assert.DoesNotContain("right_container", alone);
        Has(dropped, "left_txtWebTitle \"SkyFare\"");
        Has(swiped, "left_txtWebTitle \"JetCompare\"");
        Has(two, "right_txtWebTitle");
        Has(two, "url=https://www.skyfare.example/");
        Has(two, "url=https://www.jetcompare.example/");
        NoErrors(alone + dropped + swiped + two);
    }

    [Fact]
    public void TwoPanesNeedTwoSitesOfThisSearchNotOfEarlierOnes()
    {
        OpenSkyFare();
        Do("tap container_bottom_menu_plus");
        Until("url=https://www.jetcompare", "pick rv_settings_sites 1");
        // Four backs return to the flight form, whose From field still holds JFK, so only To is
        // changed.
        foreach (var _ in Enumerable.Range(0, 4))
            Do("back");
        Until("- 0:", "type textFlyingTo ORD");
        Do("pick textFlyingTo 0");
        Until("tv_item", "tap btn_go");
        // This is the third site opened, so the rating screen (btn_send_rate) shows, and
        // btn_cancel closes it.
        Until("btn_send_rate", "pick rv_settings_sites 2");
        Do("tap btn_cancel");
        // Only one JFK–ORD site has been opened, so the two JFK–LAX sites from before must not
        // fill a second pane.
        var screen = Do("tap left_btnWebTwo");

        Has(screen, "JFK-ORD");
        Assert.DoesNotContain("right_container", screen);
        NoErrors(screen);
    }

    [Fact]
    public void CancelStopsTheRunningSearchAndItsLateAnswerShowsNothing()
    {
        FlightForm();
        // The variable makes the server hold search answers long enough for Cancel to be tapped
        // while the request runs. The finally block clears it so later searches answer at once.
        Environment.SetEnvironmentVariable("FENROLIX_SERVER_SEARCH_DELAY", "3");
        string running, cancelled;
        try
        {
            running = Until("btn_cancel_request", "tap btn_go");
            cancelled = Do("tap btn_cancel_request");
        }
        finally
        {
            Environment.SetEnvironmentVariable("FENROLIX_SERVER_SEARCH_DELAY", null);
        }
        // Waits 3000 ms so the held answer arrives after the cancel. It must show neither a site
        // list nor a dialog.
        Thread.Sleep(3000);
        var late = Do("screen");

        Has(running, "btn_go \"Go\" disabled");
        Assert.DoesNotContain("btn_cancel_request", cancelled);
        Has(cancelled, "btn_go \"Go\" (tap)");
        Assert.DoesNotContain("tv_item", late);
        Assert.DoesNotContain("-- dialog", late);
        // A new search after the cancel must still reach the site list.
        Until("tv_item", "tap btn_go");
    }

    [Fact]
    public void HistoryIsEmptyOnAFreshInstallAndRestoresAnEarlierSearch()
    {
        TestPlatform.StartApp();
        Until("textFlyingFrom", "tap btn_profit");
        // A fresh install has no history, so the history button brings a dialog instead of a list.
        var none = Until("dialog: No recent searches", "tap imageHistorryButton");
        Do("tap OK");
        Until("(JFK)", "type textFlyingFrom JFK");
        Until("(LAX)", "type textFlyingTo LAX");
        Until("tv_item", "tap btn_go");
        Do("tap cb_dont_show_again");
        Until("url=", "pick rv_settings_sites 2");
        Do("tap containerDialogHelp");
        // Two backs return to the form, where To is changed to ORD for a second search.
        Do("back");
        Do("back");
        Until("- 0:", "type textFlyingTo ORD");
        Do("pick textFlyingTo 0");
        Until("tv_item", "tap btn_go");
        Until("url=", "pick rv_settings_sites 2");
        Do("back");
        Do("back");
        var list = Until("JFK - LAX", "tap imageHistorryButton");
        // Index 1 must be the earlier JFK - LAX search, since the restored To field is asserted to
        // hold LAX and not ORD.
        var restored = Until("(LAX)", "pick rv_history_result 1");

        Has(none, "dialog: No recent searches");
        Has(list, "\"JFK - ORD, 2026-12-21\"");
        Has(list, "\"JFK - LAX, 2026-12-21\"");
        // Single also requires that exactly one textFlyingTo line is on the restored screen.
        var to = restored.Split('\n').Single(l => l.Contains("textFlyingTo "));
        Assert.Contains("LAX", to);
        Assert.DoesNotContain("ORD", to);
        NoErrors(restored);
    }

    [Fact]
    public void MyPicksListsTheOpenedSiteAndReopensIt()
    {
        OpenSkyFare();
        Do("back");
        Do("back");
        var picks = Until("\"SkyFare\"", "tap container_bottom_menu_my_picks");
        // The site opened earlier must be listed first and reopen with its JFK-LAX route.
        var reopened = Until("url=", "pick rv_foundSites 0");

        Has(picks, "rv_foundSites");
        Has(picks, "\"SkyFare\"");
        Has(reopened, "url=https://www.skyfare.example/flights/JFK-LAX/");
    }

    [Fact]
    public void ShareSendsTheChosenAppOnlyWhenOneIsPicked()
    {
        TestPlatform.StartApp();
        Until("textFlyingFrom", "tap btn_profit");
        // Counts the statistics requests already received, so only those caused below are
        // compared.
        var before = TestPlatform.Received("statistics").Count;
        var chooser = Do("tap img_share");
        Do("back");
        // Gives any request from leaving the chooser time to arrive before the recount, which must
        // equal the count before.
        Thread.Sleep(1000);
        var backedOut = TestPlatform.Received("statistics").Count;
        Do("tap img_share");
        var shared = Do("choose 1");
        // WaitFor is given the count after backing out, and its result is read as the request that
        // carried the chosen app.
        var sent = TestPlatform.WaitFor("statistics", backedOut);

        Has(chooser, "leaves the app: android.intent.action.PICK_ACTIVITY");
        Has(shared, "leaves the app: android.intent.action.SEND text/plain");
        Assert.Equal(before, backedOut);
        Assert.Contains("com.android.email/.ComposeActivity", (string)sent["share_app_info"]);
    }

    [Fact]
    public async Task SettingsUpdatedTwiceAtOnceAreStoredOnceWithoutFailing()
    {
        // A reset and a migration give a fresh database with the settings table, so the count
        // below sees only rows written here.
        TestPlatform.Reset();
        await new Fenrolix.Services.DataStore.MigrationDb().Run(Fenrolix.Services.Db.Connection);
        var store = Fenrolix.Services.DataStore.StartSettingsStore.FlightStartSettingsStore.Instance;

        // The start's update (after the critical-update check) and the form's, as when a form is opened at once.
        await Task.WhenAll(Enumerable.Range(0, 4).Select(i => Task.Run(() => store.UpdateSettings(i % 2 == 0))));

        Assert.Equal(1, await Fenrolix.Services.Db.Connection.Table<Fenrolix.Models.StartSettings>().Where(s => s.FormMode == 1).CountAsync());
        Assert.True(await store.CheckIfSettingsPrepare());
    }
}

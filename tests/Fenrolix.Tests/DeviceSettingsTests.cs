/*
 * Drives the settings screen, skins, the rating screen and rate prompt, the e-mail subscribe
 * dialog, info pages, feedback and store links, the developer and debug toggles, the build-info
 * taps, a form's SendQueryCommand, and two gates: an old WebView and the server's upgrade answer.
 * Commands go through Do, Until and Start. Server requests are counted with Received before an
 * action and fetched with WaitFor after it, so only requests the test caused are checked. Tests
 * that change process-wide state (the API host, the SDK level, the WebView version, the lock flag)
 * restore it in finally blocks. OpenForm, OpenThreeSites and ShowRatePrompt build the usual
 * starting points from one another.
 */
using Android.App;
using Android.OS;
using Fenrolix.Droid;
using Fenrolix.Helpers;
using Fenrolix.Services;
using Fenrolix.ViewModels.Form;
using MvvmCross.Droid.Support.V4;
using Newtonsoft.Json.Linq;
using static Fenrolix.Host.Program;
using static Fenrolix.Tests.TestPlatform;

namespace Fenrolix.Tests;

/// <summary>
/// Settings, skins, rating and e-mail, info pages, feedback, the developer functions and the two
/// gates, driven on the device as a user does.
/// </summary>
public class DeviceSettingsTests
{
    /// <summary>
    /// The store page that the rate actions and the upgrade gate are expected to open.
    /// </summary>
    private const string Store = "https://play.google.com/store/apps/details?id=com.fenrolix.app";

    [Fact]
    public void SettingsChosenOnTheSettingsScreenAreKeptAcrossARestart()
    {
        TestPlatform.StartApp();
        Do("tap l_slide_menu_icon");
        var settings = Do("tap Settings");
        Do("pick sp_check_interval 1");
        Do("tap sw_set_persistent_always_show_notificationTest");
        Do("pick sp_currency 0");
        Do("tap sw_allow_location");
        Do("pick sp_home_country 2");

        // Start relaunches the app, so the second visit shows what was stored, not what was held
        // in memory.
        Start();
        Do("tap l_slide_menu_icon");
        var again = Do("tap Settings");

        // The first visit still shows the default interval. Index 1 is stored as 600000 ms, which
        // the restarted screen shows as 10 minutes.
        Assert.Contains("\"4 hours\"", settings);
        // The version rows are hidden in a production build; the debug test shows them.
        Assert.DoesNotContain("txt_app_version", settings);
        Assert.Equal(600000, Settings.PersistentNotificationsCheckInterval);
        Assert.Contains("\"10 minutes\"", again);
        Assert.Contains("sw_set_persistent_always_show_notificationTest [x]", again);
        Assert.Contains("\"AUD\"", again);
        Assert.Contains("sw_allow_location [ ]", again);
        Assert.Contains("\"Canada\"", again);
        Assert.Equal("CA", Settings.HomeCountry);
        Assert.DoesNotContain("error:", settings + again);
    }

    [Fact]
    public void ASkinPickedInTheDialogColoursTheAppAsItsButtonSaysAndStaysAfterARestart()
    {
        TestPlatform.StartApp();
        Do("tap l_slide_menu_icon");
        var dialog = Do("tap Skins");
        var gray = Do("tap Gray");
        var restarted = Start();

        Assert.Contains("GrayButton \"Gray\"", dialog);
        Assert.Equal((int)Enums.SkinsEnum.Gray, Settings.BackgroundColorId);
        Assert.Contains("imgBg image=color_gray", gray);
        Assert.Contains("imgBg image=color_gray", restarted);
        // Compares the skin colour in code with colors.xml, stripping the file's '#' and adding
        // one back, so the value matches whether or not the file writes it.
        Assert.Equal(Constants.SkinColors[(int)Enums.SkinsEnum.Gray], "#" + Resources("colors.xml", "color_gray").TrimStart('#'));
    }

    [Fact]
    public void AScorePickedOnTheRatingScreenReachesTheServerAndSendNeedsAChoice()
    {
        TestPlatform.StartApp();
        var rated = Received("rate").Count;
        var rating = OpenThreeSites();
        // Send is tapped before any score is chosen and must stay disabled.
        var sendFirst = Do("tap btn_send_rate");
        var picked = Do("tap 9");
        Do("tap Send");

        Assert.Contains("tv_rate \"How likely", rating);
        Assert.Contains("btn_send_rate \"Send\" disabled", sendFirst);
        // The picked score's button turns disabled while Send becomes tappable.
        Assert.Contains("Button btn_rate_9 \"9\" disabled", picked);
        Assert.Contains("btn_send_rate \"Send\" (tap)", picked);
        // Given the count read before, WaitFor yields the request this rating sent.
        var rate = WaitFor("rate", rated);
        Assert.Equal(9, (int)rate["rate"]);
        Assert.Equal((int)Enums.RateActionEnum.Send, (int)rate["action"]);
        // A sent score sets RateDialogId to 1 and stops the rating screen from showing.
        Assert.Equal(1, Settings.RateDialogId);
        Assert.False(Settings.ShowRateView);
    }

    [Fact]
    public void CancelOnTheRatingScreenIsSentAndTheSubscribePromptComesNext()
    {
        TestPlatform.StartApp();
        // With the count preset to 2, the next site opened is the third, so a single pick brings
        // the rating screen.
        Settings.SitesSelectCount = 2;
        var rated = Received("rate").Count;
        OpenForm();
        Until("containerDialogHelp", "tap btn_go");
        Do("tap containerDialogHelp");
        var rating = Until("tv_rate", "pick rv_settings_sites 0");
        Do("tap Cancel");

        Assert.Contains("tv_rate \"How likely", rating);
        var cancel = WaitFor("rate", rated);
        Assert.Equal((int)Enums.RateActionEnum.Cancel, (int)cancel["action"]);
        // Cancel moves the prompt to dialog id 3, which the subscribe test shows asks "Subscribe
        // for updates?", and turns ShowRateAlert on.
        Assert.Equal(3, Settings.RateDialogId);
        Assert.True(Settings.ShowRateAlert);
    }

    [Fact]
    public void BackRightAfterCancelOnTheRatingScreenGoesBackOnce()
    {
        TestPlatform.StartApp();
        Settings.SitesSelectCount = 2;
        OpenForm();
        Until("containerDialogHelp", "tap btn_go");
        Do("tap containerDialogHelp");
        Until("tv_rate", "pick rv_settings_sites 0");
        // The cancel button is clicked on the UI thread with no screen read in between, so Back
        // follows at once and must step back only to the site page.
        Device.Run(() => Device.Top.FindViewById(Droid.Resource.Id.btn_cancel).PerformClick());
        var back = Do("back");

        Assert.Contains("left_txtWebTitle \"AirHopper\"", back);
        Assert.DoesNotContain("error:", back);
    }

    [Theory]
    [InlineData(1, "Enjoying Fenrolix Travel Search?", Store)]
    [InlineData(2, "Tell us how we can make", "mailto:feedback@travelsearch.example")]
    public void TheRatePromptAsksPerItsDialogIdAndItsMainActionLeadsOut(int dialogId, string text, string leadsTo)
    {
        TestPlatform.StartApp();
        // The dialog id decides the prompt's text and where OK leads: the store for 1, a feedback
        // mail for 2.
        Settings.RateDialogId = dialogId;
        var rated = Received("rate").Count;
        var prompt = ShowRatePrompt();
        var main = Do("tap OK");

        Assert.Contains(text, prompt);
        Assert.Contains("btn_rate_remind_later \"Remind me later\"", prompt);
        Assert.Contains("btn_rate_no_thanks \"No, thanks\"", prompt);
        Assert.Contains("leaves the app: android.intent.action.VIEW " + leadsTo, main);
        Assert.Equal((int)Enums.RateActionEnum.RateItNow, (int)WaitFor("rate", rated)["action"]);
        Assert.False(Settings.ShowRateAlert);
    }

    [Fact]
    public void NoThanksAndRemindMeLaterOnTheRatePromptAreSentAndOnlyNoThanksStopsIt()
    {
        TestPlatform.StartApp();
        Settings.RateDialogId = 1;
        // ShowRateAlert is set first so the test can check that Remind me later leaves it true.
        Settings.ShowRateAlert = true;
        var rated = Received("rate").Count;
        ShowRatePrompt();
        var later = Do("tap Remind me later");
        var remind = WaitFor("rate", rated);
        var stillAsking = Settings.ShowRateAlert;
        Do("tap l_slide_menu_icon");
        // Developer mode is still on from ShowRatePrompt, so "Show alert" brings the prompt again.
        Do("tap Show alert");
        Do("tap No, thanks");

        Assert.DoesNotContain("-- dialog", later);
        Assert.Equal((int)Enums.RateActionEnum.RemindMeLater, (int)remind["action"]);
        Assert.True(stillAsking);
        // rated + 1 skips the Remind me later request, so this is the No thanks one.
        Assert.Equal((int)Enums.RateActionEnum.NoThanks, (int)WaitFor("rate", rated + 1)["action"]);
        Assert.False(Settings.ShowRateAlert);
    }

    [Fact]
    public void TheSubscribePromptOpensTheEmailDialogWhichTakesOnlyAValidAddress()
    {
        TestPlatform.StartApp();
        Settings.RateDialogId = 3;
        var mailed = Received("email").Count;
        var prompt = ShowRatePrompt();
        var email = Do("tap OK");
        // OK with an empty address is refused with a dialog, which the next OK closes.
        var empty = Do("tap btn_remind_ok");
        Do("tap OK");
        // This address must keep OK disabled; the one typed next is accepted and sent.
        var invalid = Do("type ed_email user@example.info");
        Do("type ed_email a@b.co.uk");
        Do("tap btn_remind_ok");

        Assert.Contains("Subscribe for updates?", prompt);
        Assert.Contains("btn_remind_ok \"OK\"", email);
        Assert.Contains("btn_remind_later \"Cancel\"", email);
        Assert.Contains("-- dialog: Please provide us with valid email", empty);
        Assert.Contains("btn_remind_ok \"OK\" disabled", invalid);
        Assert.Equal("a@b.co.uk", (string)WaitFor("email", mailed)["email"]);
    }

    [Fact]
    public void TheInfoPagesLoadTheirLinksAndBackReturnsHome()
    {
        TestPlatform.StartApp();
        // Maps each menu item to the page its link ends in. About has its own back button, and the
        // others use the system back.
        var pages = new Dictionary<string, string> { ["FAQ"] = "faq", ["User agreement"] = "terms", ["Privacy policy"] = "privacy", ["About"] = "about" };
        foreach (var (item, page) in pages)
        {
            Do("tap l_slide_menu_icon");
            var shown = Do("tap " + item);
            var back = Do(item == "About" ? "tap btn_back" : "back");

            Assert.Contains("wv_link url=https://www.travelsearch.example/" + page, shown);
            // Home is recognised by btn_profit.
            Assert.Contains("btn_profit", back);
        }
    }

    [Fact]
    public void SendFeedbackOpensAMailAndRateThisAppOpensTheStore()
    {
        TestPlatform.StartApp();
        Do("tap l_slide_menu_icon");
        var feedback = Do("tap Send feedback");
        Do("tap l_slide_menu_icon");
        var rate = Do("tap Rate this app");

        Assert.Contains("leaves the app: android.intent.action.VIEW mailto:feedback@travelsearch.example", feedback);
        Assert.Contains("leaves the app: android.intent.action.VIEW " + Store, rate);
    }

    [Fact]
    public void TenTapsOnTheHomeBackgroundTurnDeveloperModeOnWithThreeWorkingMenuItemsAndOff()
    {
        TestPlatform.StartApp();
        try
        {
            // Ten taps turn developer mode on. Each tap's screen is joined, so the toast is found
            // whichever tap shows it.
            var on = TapTimes("home_container", 10);
            var menu = Do("tap l_slide_menu_icon");
            Do("tap Update settings");
            var updated = Until("-- dialog: Settings updated");
            Do("tap OK");
            Do("tap l_slide_menu_icon");
            var server = Do("tap Change server");
            // "Change server" switches the API host; its dialog names the production host.
            Do("tap OK");
            Do("tap l_slide_menu_icon");
            var alert = Do("tap Show alert");
            Do("tap Remind me later");
            var off = TapTimes("home_container", 10);
            var plain = Do("tap l_slide_menu_icon");

            Assert.Contains("toast: Developer mode was turned on", on);
            foreach (var item in new[] { "Update settings", "Change server", "Show alert" })
            {
                Assert.Contains($"\"{item}\"", menu);
                Assert.DoesNotContain($"\"{item}\"", plain);
            }
            Assert.Contains("-- dialog: Settings updated", updated);
            Assert.Contains("-- dialog: Server: " + ApiEndpoints.ProductionHost, server);
            Assert.Contains("btn_rate_remind_later", alert);
            Assert.Contains("toast: Developer mode was turned off", off);
        }
        finally
        {
            // Switches the host until it is the test server again, so later tests keep talking to
            // it.
            while (ApiEndpoints.Host != TestPlatform.Server.Url)
                ApiEndpoints.ChangeHost();
        }
    }

    [Fact]
    public void TenTapsOnTheCruiseFormSwitchToDebugWhichShowsTheVersionInSettingsAndBack()
    {
        TestPlatform.StartApp();
        Until("fragment_form_cruise_container", "tap btn_dtf");
        var debug = TapTimes("fragment_form_cruise_container", 10);
        // Read right after the ten taps and before any navigation, which shows the switch itself
        // changed the flag.
        var wasProduction = DeveloperOptions.PRODUCTION;
        Do("back");
        Do("tap l_slide_menu_icon");
        var settings = Do("tap Settings");
        Do("back");
        Do("tap btn_dtf");
        var production = TapTimes("fragment_form_cruise_container", 10);

        Assert.Contains("toast: Build type was switched to Debug", debug);
        Assert.False(wasProduction);
        Assert.Contains("txt_app_version \"App version\"", settings);
        // In debug, settings show the version name from the installed package.
        Assert.Contains("txt_app_version_string \"" + Device.AppPackage.VersionName + "\"", settings);
        Assert.Contains("toast: Build type was switched to Production", production);
        Assert.True(DeveloperOptions.PRODUCTION);
    }

    [Fact]
    public void FiveQuickTapsOnTheLogoOrTheQuestionButtonShowTheBuildInfoAndFourDoNot()
    {
        TestPlatform.StartApp();
        var four = TapTimes("iv_app_logo", 4);
        // Waits over three seconds so the four taps above do not join the five below; only five
        // together may open the build info.
        Thread.Sleep(3100);
        var five = TapTimes("iv_app_logo", 5);
        Do("tap OK");
        OpenForm();
        // Five taps on the form's question button must bring the same build dialog.
        var form = TapTimes("btn_question", 5);

        Assert.DoesNotContain("-- dialog", four);
        Assert.Contains("-- dialog: Production " + Device.AppPackage.VersionName, five);
        Assert.Contains("Build date:", five);
        Assert.Contains("-- dialog: Production", form);
    }

    [Fact]
    public void AFormsSendQueryCommandPostsItsTestQueryAndAFormMistakeStopsItWithItsMessage()
    {
        TestPlatform.StartApp();
        var queried = Received("test-query/1").Count;
        Until("textFlyingFrom", "tap btn_profit");
        Until("(JFK)", "type textFlyingFrom JFK");
        Until("textFlyingTo \"New York", "type textFlyingTo JFK");
        // The view model is taken from the shown fragment, so the command runs on the one the
        // screen uses.
        var form = (FormViewModel)ShownFragment().ViewModel;
        Device.Run(() => form.SendQueryCommand.Execute(null));
        var mistake = Until("-- dialog: Flight From and To must be different");
        // Read after the mistake's dialog shows; an unchanged count proves the refused command
        // posted nothing.
        var sentOnMistake = Received("test-query/1").Count;
        Do("tap OK");
        Until("(LAX)", "type textFlyingTo LAX");
        Device.Run(() => form.SendQueryCommand.Execute(null));
        Do("screen");

        Assert.Contains("-- dialog: Flight From and To must be different", mistake);
        Assert.Equal(queried, sentOnMistake);
        var query = WaitFor("test-query/1", queried);
        // Exactly one request follows the valid run, and it carries both airports.
        Assert.Equal(queried + 1, Received("test-query/1").Count);
        Assert.Contains("JFK", query.ToString());
        Assert.Contains("LAX", query.ToString());
    }

    [Fact]
    public void AnOldWebViewLocksTheHomeButtonsAndTheMenuAndItsOkLeadsToTheStore()
    {
        var sdk = Build.VERSION.SdkInt;
        var webView = Device.WebViewVersion;
        // SDK 23 with an old WebView version makes the app lock at start. Both values are saved
        // above and restored in finally.
        Build.VERSION.SdkInt = (BuildVersionCodes)23;
        Device.WebViewVersion = "48.0.2564.106";
        try
        {
            var home = TestPlatform.StartApp();
            // Ok on the warning leads to the WebView's store page.
            var ok = Do("tap Ok");
            var form = Do("tap btn_profit");
            Do("tap Ok");
            var menu = Do("tap l_slide_menu_icon");
            Do("tap Ok");
            var restarted = Start();

            const string warning = "-- dialog: Your device is using an unsupported version";
            Assert.Contains(warning, home);
            Assert.Contains("leaves the app: android.intent.action.VIEW market://details?id=com.google.android.webview", ok);
            Assert.Contains(warning, form);
            // Neither the form nor the slide menu may open behind the warning.
            Assert.DoesNotContain("btn_go", form);
            Assert.Contains(warning, menu);
            Assert.DoesNotContain("SlideMenuItemsContainer", menu);
            Assert.Contains(warning, restarted);
        }
        finally
        {
            Build.VERSION.SdkInt = sdk;
            Device.WebViewVersion = webView;
            // A new process of the app starts unlocked; this one's flag stays in memory.
            AppFenrolix.AppIsLockedDueToMinWebViewVersion = false;
        }
    }

    [Fact]
    public void TheServersUpgradeAnswerBlocksGoPlusMyPicksAndThePriceAlertAndOffersTheStore()
    {
        TestPlatform.StartApp();
        OpenForm();
        Until("containerDialogHelp", "tap btn_go");
        Do("tap containerDialogHelp");
        // One site is opened first, so My picks and the bell's panel have the JFK–LAX search to
        // act on.
        Until("url=", "pick rv_settings_sites 0");
        // The server's app data now asks for a newer build and gives the message. After the next
        // Start, Settings.UpgradeMessage is asserted to hold that message.
        File.WriteAllText(Path.Combine(TestPlatform.ServerData, "app.json"), "{\"min_app_build\":1000,\"upgrade_message\":\"Please update the app.\"}");
        Start();
        OpenForm();
        var go = Do("tap btn_go");
        var ok = Do("tap Ok");
        var plus = Do("tap container_bottom_menu_plus");
        Do("tap Ok");
        var myPicks = Do("tap container_bottom_menu_my_picks");
        Do("tap Ok");
        var alertPanel = Do("tap imgAlert");
        // Tapping the alert's name must show the upgrade dialog instead of the alert confirmation.
        var alert = Do("tap txtPersistentName");
        Do("tap Ok");
        // After another restart the block must still hold on Go.
        Start();
        Do("tap btn_profit");
        var again = Do("tap btn_go");

        const string upgrade = "-- dialog: Please update the app.";
        Assert.Equal("Please update the app.", Settings.UpgradeMessage);
        Assert.Contains(upgrade, go);
        Assert.DoesNotContain("rv_settings_sites", go);
        Assert.Contains("leaves the app: android.intent.action.VIEW " + Store, ok);
        Assert.Contains(upgrade, plus);
        Assert.DoesNotContain("rv_settings_sites", plus);
        Assert.Contains(upgrade, myPicks);
        Assert.Contains("txtPersistentName \"JFK", alertPanel);
        Assert.Contains(upgrade, alert);
        Assert.DoesNotContain("Are you sure?", alert);
        Assert.Contains(upgrade, again);
    }

    /// <summary>
    /// The app on a fresh install. A new process of it has no handlers on the rate helper's events:
    /// those of the app run before in this test process are dropped first.
    /// </summary>
    private static string OpenForm()
    {
        Until("textFlyingFrom", "tap btn_profit");
        return FillFlight();
    }

    private static string FillFlight()
    {
        Until("(JFK)", "type textFlyingFrom JFK");
        return Until("(LAX)", "type textFlyingTo LAX");
    }

    /// <summary>A flight search, then three sites opened one after another: the rating screen comes.</summary>
    private static string OpenThreeSites()
    {
        OpenForm();
        Until("containerDialogHelp", "tap btn_go");
        Do("tap containerDialogHelp");
        Until("url=", "pick rv_settings_sites 0");
        Do("back");
        Until("url=", "pick rv_settings_sites 1");
        Do("back");
        return Until("tv_rate", "pick rv_settings_sites 2");
    }

    /// <summary>The rate prompt as the developer menu's "Show alert" brings it.</summary>
    private static string ShowRatePrompt()
    {
        TapTimes("home_container", 10);
        Do("tap l_slide_menu_icon");
        return Do("tap Show alert");
    }

    private static string TapTimes(string view, int times)
    {
        var screen = "";
        // Joins each tap's screen, so a toast or dialog from any tap can be found.
        for (var i = 0; i < times; i++)
            screen += Do("tap " + view);
        return screen;
    }

    private static MvxFragment ShownFragment()
    {
        MvxFragment fragment = null;
        // Runs on the UI thread and expects the top activity to be a MainActivity whose
        // content_frame holds an MvxFragment.
        Device.Run(() => fragment = (MvxFragment)((MainActivity)Device.Top).SupportFragmentManager.FindFragmentById(Droid.Resource.Id.content_frame));
        return fragment;
    }

    private static string Resources(string file, string name)
    {
        var values = System.Xml.Linq.XDocument.Load(Path.Combine(Device.ResourcesDir, "values", file));
        // First throws if no element carries this name, so a wrong name fails the test at the
        // lookup.
        return values.Root.Elements().First(e => (string)e.Attribute("name") == name).Value;
    }
}

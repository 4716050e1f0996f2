/*
 * Drives the price-alert flow, the background price-check service and its notification, the boot,
 * restart and install-referrer broadcasts, and the location check through text commands sent with
 * Do and TestPlatform. Each test then asserts on the screen text those commands return and on
 * Settings and Device state. Each test starts the app itself. Dispose undoes device changes a test
 * may leave, so the next test starts on SDK level 33 with no permissions and no location fix.
 * SearchJfkToLax and SetAlert share the search steps, and Eventually polls for state that the app
 * changes off the test thread.
 */
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.OS;
using Fenrolix.Droid;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Service;
using Fenrolix.Droid.Services;
using Fenrolix.Helpers;
using static Fenrolix.Host.Program;

namespace Fenrolix.Tests;

/// <summary>
/// Price alerts, the price-check service and its notification, the boot, restart and
/// install-referrer broadcasts, and the location check, driven on the device as a user does.
/// </summary>
public class DeviceAlertTests : IDisposable
{
    public void Dispose()
    {
        // Clearing these between tests keeps a permission or fix granted by one test from reaching
        // the location checks of another.
        Device.Permissions.Clear();
        Device.LastLocation = null;
        // The Android 8 test relies on this level, and the boot test lowers it without restoring
        // it, leaving that to here.
        Build.VERSION.SdkInt = (BuildVersionCodes)33;
    }

    [Fact]
    public void APriceAlertIsSetForTheLastSearchListedAndCancelled()
    {
        TestPlatform.StartApp();
        var name = SearchJfkToLax();
        // The first tap only asks. Cancel must leave the panel unchanged, which the keptAsItWas
        // assertions check before the second tap sets the alert with Ok.
        var asked = Do("tap " + name);
        var keptAsItWas = Do("tap Cancel");
        Do("tap " + name);
        var set = TestPlatform.Until("bell_hovered", "tap Ok");
        // Read right after Ok, so it proves that setting an alert starts the service; the last
        // assertion proves that cancelling stops it.
        var runsAfterSet = Device.ServiceRunning(typeof(FenrolixService));
        var askedToCancel = Do("tap " + name);
        var cancelled = TestPlatform.Until("No alerts have been set yet", "tap Ok");

        Assert.Contains($"Track {name} for lowest price?", asked);
        Assert.Contains("No alerts have been set yet", keptAsItWas);
        Assert.Contains("txtPersistentCross \"+\"", keptAsItWas);
        Assert.Contains("txtPersistentName \"None\"", set);
        Assert.Contains($"txtPersistentName \"{name}\"", set);
        Assert.Contains("imgAlert image=bell_hovered", set);
        Assert.True(runsAfterSet);
        Assert.Contains($"Cancel {name} price tracking?", askedToCancel);
        Assert.Contains("No alerts have been set yet", cancelled);
        Assert.False(Device.ServiceRunning(typeof(FenrolixService)));
    }

    [Fact]
    public void AQuestionLeftWithBackAnswersNo()
    {
        TestPlatform.StartApp();
        Task<bool> answer = null;
        // The alert opens on the device's UI thread and its task is kept, so the test can check
        // that Back completes it with false rather than leaving it pending.
        Device.Run(() => answer = new UserInteraction().DisplayNativeAlert("Are you sure?", "Track it for lowest price?", "Ok", "Cancel"));
        var left = Do("back");

        Assert.DoesNotContain("-- dialog", left);
        Assert.True(answer.Wait(5000));
        Assert.False(answer.Result);
    }

    [Fact]
    public void TheServiceNotifiesEveryIntervalAndTheNotificationOpensTheSearch()
    {
        TestPlatform.StartApp();
        Do("tap l_slide_menu_icon");
        Do("tap Settings");
        // The always-show-notification switch is turned on before the alert is set, and back
        // leaves the settings screen.
        Do("tap sw_set_persistent_always_show_notificationTest");
        Do("back");
        var name = SetAlert();
        Do("tap img_home");
        var opened = Do("notification 0");
        // Eventually's result is ignored here; if the search screen never appears, the assertion
        // on opened below fails instead.
        Eventually(() => (opened = Do("screen")).Contains("left_txtWebTitle \"AirHopper\""));
        var touchable = Device.Touchable;
        // The two waits add up to 240. Nothing may be posted during the first 239, and the
        // notification must appear with the last 1, which pins down when the check fires.
        var beforeInterval = Do("wait 239");
        var afterInterval = Do("wait 1");

        Assert.Contains("left_txtWebTitle \"AirHopper\"", opened);
        Assert.True(touchable);
        Assert.DoesNotContain("notification 0", beforeInterval);
        Assert.Contains($"notification 0: {name}", afterInterval);
    }

    [Fact]
    public void ANotificationIntentForASearchThatDoesNotExistLeavesTheScreenTouchable()
    {
        TestPlatform.StartApp();
        var intent = new Intent(Device.Application, typeof(MainActivity));
        // No stored search has this id, so the activity must fall back to the home form and not
        // leave the screen untouchable.
        intent.PutExtra("OpenQuery", 999999);
        Device.StartActivity(Device.Application, intent);
        var screen = Do("screen");

        Assert.Contains("textFlyingFrom", screen);
        Assert.True(Device.Touchable);
    }

    [Fact]
    public void TheBootAndRestartBroadcastsStartTheServiceBelowAndroid8WhileAnAlertIsSet()
    {
        // Android 7, below the Android 8 level at which the next test expects the broadcasts to
        // start nothing.
        Build.VERSION.SdkInt = BuildVersionCodes.N;
        TestPlatform.StartApp();
        // Rebooting before any alert exists must not start the service.
        Do("reboot");
        var withoutAlert = Device.ServiceRunning(typeof(FenrolixService));
        TestPlatform.StartApp();
        SetAlert();
        Do("tap img_home");
        // Back from home asks to exit. Ok closes the app, and the service is then expected to run
        // again.
        Do("back");
        var exited = Do("tap Ok");
        var restarted = Device.ServiceRunning(typeof(FenrolixService));
        Do("reboot");

        Assert.False(withoutAlert);
        Assert.Contains("(the app is closed)", exited);
        Assert.True(restarted);
        Assert.True(Device.ServiceRunning(typeof(FenrolixService)));
    }

    [Fact]
    public void OnAndroid8AndLaterTheBroadcastsStartNothing()
    {
        // Runs on the SDK level Dispose restores, 33, where neither the restart nor the reboot may
        // start the service.
        TestPlatform.StartApp();
        SetAlert();
        Do("tap img_home");
        Do("back");
        Do("tap Ok");
        var restarted = Device.ServiceRunning(typeof(FenrolixService));
        Do("reboot");

        Assert.False(restarted);
        Assert.False(Device.ServiceRunning(typeof(FenrolixService)));
    }

    [Fact]
    public void TheInstallReferrerIsSentToTheServer()
    {
        TestPlatform.StartApp();
        // A fresh GUID makes the value unique, so the server check can only match the request this
        // test caused.
        var referrer = "utm_source=" + Guid.NewGuid().ToString("N");
        Do($"broadcast com.android.vending.INSTALL_REFERRER referrer={referrer}");

        Assert.True(Eventually(() => TestPlatform.Server.Received.Any(r => (string)r["path"] == "api/statistics" && (string)r["body"]["referrer_info"] == referrer)));
        Assert.Equal(referrer, Settings.ReferrerInfo);
    }

    [Fact]
    public void WithLocationAllowedTheLastFixGivesTheCountryAndCoordinates()
    {
        // Permission and fix are set before the app starts because the start runs the location
        // check.
        Do("location allow");
        Do("location 48.85 2.35");
        TestPlatform.StartApp();

        Assert.True(Eventually(() => Settings.Latitude == 48.85));
        Assert.Equal(2.35, Settings.Longitude);
        Assert.Equal("FR", Settings.CurrentLocationCountry);
    }

    [Fact]
    public void AFixThatGeocodesToNoCountryKeepsTheChosenCountry()
    {
        TestPlatform.StartApp();
        // Waits for the start's own check to finish so it cannot overwrite the two countries set
        // below.
        Assert.True(Eventually(() => Settings.LocationCheckedTime > 0));
        Do("location allow");
        Do("location 0 -30");
        Settings.LastLocationCountry = "FR";
        Settings.CurrentLocationCountry = "DE";
        // Called directly, so only this fix and the two stored countries decide the result.
        var location = new LocationHelper().GetLocationByCoordinates();

        Assert.Null(location.CountryCode);
        Assert.Equal("DE", Settings.CurrentLocationCountry);
        Assert.Equal("FR", Settings.LastLocationCountry);
    }

    [Fact]
    public void WithLocationDeniedTheFixIsNotRead()
    {
        Do("location deny");
        Do("location 48.85 2.35");
        TestPlatform.StartApp();

        Assert.True(Eventually(() => Settings.LocationCheckedTime > 0));
        Assert.Equal(0, Settings.Latitude);
        Assert.NotEqual("FR", Settings.CurrentLocationCountry);
    }

    /// <summary>
    /// A flight search from JFK to LAX with its first site opened, back on the site list, and the
    /// bell's panel open; gives the search's name as the panel offers it.
    /// </summary>
    private static string SearchJfkToLax()
    {
        // Each step waits for the text its command must produce (the form, each airport's
        // suggestion, the site list, a site's page) before the next command runs.
        TestPlatform.Until("textFlyingFrom", "tap btn_profit");
        TestPlatform.Until("(JFK)", "type textFlyingFrom JFK");
        TestPlatform.Until("(LAX)", "type textFlyingTo LAX");
        TestPlatform.Until("AirHopper", "tap btn_go");
        TestPlatform.Until("url=", "tap AirHopper");
        Do("back");
        Do("back");
        // The regex captures the whole quoted name that begins with "JFK - LAX". If the panel
        // shows no such name, the group's value is an empty string.
        return Regex.Match(TestPlatform.Until("JFK - LAX", "tap imgAlert"), "txtPersistentName \"(JFK - LAX[^\"]*)\"").Groups[1].Value;
    }

    private static string SetAlert()
    {
        // Tapping the name opens the confirmation and Ok accepts it, as the first test checks step
        // by step.
        var name = SearchJfkToLax();
        Do("tap " + name);
        Do("tap Ok");
        return name;
    }

    private static bool Eventually(Func<bool> condition)
    {
        // Polls every 100 ms until 10000 ms of Environment.TickCount64 have passed, returning true
        // at the first success.
        for (var end = Environment.TickCount64 + 10000; Environment.TickCount64 < end; Thread.Sleep(100))
            if (condition())
                return true;
        // One last check after the deadline, so a condition that turns true during the final sleep
        // still counts.
        return condition();
    }
}

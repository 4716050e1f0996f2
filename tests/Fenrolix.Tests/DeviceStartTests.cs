using Android.App;
using Android.Views;
using MvvmCross;
using MvvmCross.Base;

namespace Fenrolix.Tests;

/// <summary>
/// The app started as the device host starts it (Device.Boot); afterwards it is closed and the core's
/// main thread is the caller's again, as the other tests expect.
/// </summary>
public sealed class DeviceStartTests : IDisposable
{
    [Fact]
    public void TheAppStartsToTheHomeScreenWithTheFiveProductsAndTheMenu()
    {
        TestPlatform.Reset();

        Device.Boot();
        var screen = "";
        for (var i = 0; i < 100 && !screen.Contains("btn_ussd"); i++)
        {
            Device.WaitIdle();
            Device.Run(() => screen = ViewDump.Text(Device.Top.ContentView));
        }
        var menu = "";
        Device.Run(() => ViewDump.Tap(Device.Top.FindViewById(Device.ResourceId("id", "l_slide_menu_icon"))));
        Device.WaitIdle();
        Device.Run(() => menu = ViewDump.Text(Device.Top.ContentView));

        Assert.Equal("MainActivity", Device.Top.GetType().Name);
        foreach (var product in new[] { "btn_profit", "btn_ttb", "btn_cfd", "btn_dtf", "btn_ussd" })
            Assert.Contains(product, screen);
        foreach (var item in new[] { "Home", "FAQ", "User agreement", "Privacy policy", "Send feedback", "Rate this app", "About", "Settings", "Skins" })
            Assert.Contains($"\"{item}\"", menu);
        Assert.Empty(Device.Errors);
    }

    public void Dispose()
    {
        Device.Run(() => Device.Top?.FinishAffinity());
        Device.WaitIdle();
        Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new CallersThread());
    }

    private sealed class CallersThread : IMvxMainThreadDispatcher
    {
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            action();
            return true;
        }
    }
}

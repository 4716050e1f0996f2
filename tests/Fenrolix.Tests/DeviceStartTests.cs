using static Fenrolix.Host.Program;

namespace Fenrolix.Tests;

/// <summary>
/// The app on the device stand-in, started and touched as the device host does it.
/// </summary>
public class DeviceStartTests
{
    [Fact]
    public void TheAppStartsToTheHomeScreenWithTheFiveProductsAndTheMenu()
    {
        var home = TestPlatform.StartApp();
        var menu = Do("tap l_slide_menu_icon");

        Assert.StartsWith("== MainActivity", home);
        foreach (var product in new[] { "btn_profit", "btn_ttb", "btn_cfd", "btn_dtf", "btn_ussd" })
            Assert.Contains(product, home);
        foreach (var item in new[] { "Home", "FAQ", "User agreement", "Privacy policy", "Send feedback", "Rate this app", "About", "Settings", "Skins" })
            Assert.Contains($"\"{item}\"", menu);
        Assert.DoesNotContain("error:", home + menu);
    }
}

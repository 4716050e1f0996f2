/*
 * Tests for the start screen, the rating prompt and the side menu. Each test resets TestPlatform
 * first. It then drives a view model directly and checks what the test presenter shows last, what
 * the stored Settings hold, and which links the test device helper opened.
 */
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.ViewModels.Form;
using Fenrolix.ViewModels.Link;
using Fenrolix.ViewModels.Rate;
using Fenrolix.ViewModels.Settings;
using Fenrolix.ViewModels.Start;
using MvvmCross;
using MvvmCross.Navigation;

namespace Fenrolix.Tests;

public class AppViewModelsTests
{
    private static IMvxNavigationService Navigation => Mvx.Resolve<IMvxNavigationService>();

    [Fact]
    public async Task StartSignsInOnceAndKeepsTheToken()
    {
        TestPlatform.Reset();
        var start = new StartViewModel(Navigation);

        await start.InitViewModel();
        var token = Settings.AccessToken;
        // The second init must reuse the stored token, so the sign-in happens only once.
        await start.InitViewModel();

        Assert.False(string.IsNullOrEmpty(token));
        Assert.Equal(token, Settings.AccessToken);
        Assert.False(string.IsNullOrEmpty(Settings.IdUser));
        Assert.False(start.Loading);
    }

    [Fact]
    public async Task EveryThirdNewSiteAsksForARatingOnTheScreenThenInThePrompt()
    {
        TestPlatform.Reset();
        var form = await TestPlatform.OpenForm<FormCruiseViewModel>(FormMode.Cruise);
        var prompts = 0;
        // Replacing the prompt delegate counts the prompts without showing a dialog.
        CheckRateHelper.ShowRateDialog = (_, _) => prompts++;
        void OpenSites(int count)
        {
            for (var i = 0; i < count; i++)
                form.CheckOpenRateView();
        }

        // Two site openings show no rating screen, and the third one does.
        OpenSites(2);
        Assert.IsNotType<RateViewModel>(TestPlatform.Presenter.Shown.Last());
        OpenSites(1);
        var rate = Assert.IsType<RateViewModel>(TestPlatform.Presenter.Shown.Last());

        // After a rating is sent, the next three openings give one prompt and set RateDialogId to
        // 1. Sending the rating then opens the store link. Three more openings give no new prompt
        // but show the rating screen again.
        rate.SendRate(9);
        OpenSites(3);
        Assert.Equal(1, prompts);
        Assert.Equal(1, Settings.RateDialogId);
        CheckRateHelper.SendRateItNow();
        Assert.Equal("market://details?id=com.fenrolix.app", ((TestDeviceHelper)Mvx.Resolve<Interfaces.IDeviceHelper>()).Opened.Last());
        OpenSites(3);
        Assert.Equal(1, prompts);
        Assert.IsType<RateViewModel>(TestPlatform.Presenter.Shown.Last());
    }

    [Fact]
    public async Task MenuEntriesCloseTheMenuAndOpenTheirScreens()
    {
        TestPlatform.Reset();
        // Migrates the database and sets the located country before the start screen is built. The
        // settings screen should then mark France as "(auto)" in its country list but not in its
        // home countries.
        await new MigrationDb().Run(Db.Connection);
        Settings.LastLocationCountry = "FR";
        var start = new StartViewModel(Navigation);
        var menuSwitches = 0;
        start.SwitchSlidingMenu = (_, _) => menuSwitches++;

        start.NavigateFaqLinkViewModel.Execute(null);
        Assert.EndsWith("/faq", Assert.IsType<LinkViewModel>(TestPlatform.Presenter.Shown.Last()).Link);
        start.OpenSettingsCommand.Execute(null);
        var settings = Assert.IsType<SettingsViewModel>(TestPlatform.Presenter.Shown.Last());

        // Each of the two menu commands switches the menu once.
        Assert.Equal(2, menuSwitches);
        Assert.Equal("France (auto)", settings.Countries["FR"]);
        Assert.Equal("France", settings.HomeCountries["FR"]);
        Assert.Contains("EUR", settings.Currency);
    }
}

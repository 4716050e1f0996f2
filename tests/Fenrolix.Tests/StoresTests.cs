/*
 * Tests the start-settings, sites, test-query and recent-search stores, search request handling
 * and geocoding against the replacement server set up by TestPlatform. Most tests start from
 * PreparedFlightStore, which resets the platform, migrates the database and prepares the flight
 * settings store. Server answers are changed by editing the JSON files in TestPlatform.ServerData,
 * which Reset copies fresh for each test. The DeveloperOptions flags PRODUCTION and
 * DEVELOPER_MODE, set back by Reset, decide whether stored settings are kept until ValidTill or
 * fetched again.
 */
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Requests;
using Fenrolix.Models.Search;
using Fenrolix.Models.SitesModels;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.SiteQuery;
using Fenrolix.Services.DataStore.SiteStores;
using Fenrolix.Services.DataStore.StartSettingsStore;

namespace Fenrolix.Tests;

public class StoresTests
{
    /// <summary>
    /// FlightStartSettingsStore.Instance is shared between tests. Reset clears IsPrepared on every
    /// store, so CheckIfSettingsPrepare prepares this one again against the new database.
    /// </summary>
    private static async Task<FlightStartSettingsStore> PreparedFlightStore()
    {
        TestPlatform.Reset();
        await new MigrationDb().Run(Db.Connection);
        var store = FlightStartSettingsStore.Instance;
        Assert.True(await store.CheckIfSettingsPrepare());
        return store;
    }

    [Fact]
    public async Task SettingsAreKeptUntilValidTillOnProductionAndFetchedOtherwise()
    {
        var store = await PreparedFlightStore();
        Assert.Equal(1, store.SettingsVersion);
        Assert.NotEmpty(store.ClassOfServiceList);
        Assert.Contains(store.SitesList, s => s.SiteName == "skyfare");

        // In production with stored settings still valid, a newer server version (2) is not
        // fetched, and the store stays at 1.
        TestPlatform.SetServerSettingsVersion(FormMode.Flight, 2);
        await store.GetSetingsAsync();
        Assert.Equal(1, store.SettingsVersion);

        // Developer mode fetches settings whatever ValidTill says.
        DeveloperOptions.DEVELOPER_MODE = true;
        await store.GetSetingsAsync();
        Assert.Equal(2, store.SettingsVersion);

        DeveloperOptions.DEVELOPER_MODE = false;
        // A non-production build fetches settings as well, so version 3 is taken.
        DeveloperOptions.PRODUCTION = false;
        TestPlatform.SetServerSettingsVersion(FormMode.Flight, 3);
        await store.GetSetingsAsync();
        Assert.Equal(3, store.SettingsVersion);

        DeveloperOptions.PRODUCTION = true;
        TestPlatform.SetServerSettingsVersion(FormMode.Flight, 4);
        var stored = await Db.Connection.Table<StartSettings>().FirstAsync(s => s.FormMode == (int)FormMode.Flight);
        // Back in production, moving ValidTill a minute into the past expires the stored settings,
        // so version 4 is fetched.
        stored.ValidTill = DateTime.UtcNow.AddMinutes(-1);
        await Db.Connection.UpdateAsync(stored);
        await store.GetSetingsAsync();
        Assert.Equal(4, store.SettingsVersion);
    }

    [Fact]
    public async Task CriticalUpdateRefreshesOutdatedSettingsBeforeTheirValidTill()
    {
        var store = await PreparedFlightStore();
        TestPlatform.SetServerSettingsVersion(FormMode.Flight, 2);

        // CriticalUpdate fetches the newer version 2 even though production mode is on and
        // ValidTill has not passed.
        await BaseStartSettingsStore.CriticalUpdate();

        Assert.Equal(2, store.SettingsVersion);
    }

    [Fact]
    public async Task SitesNotModifiedKeepTheStoredSitesAndOutdatedSitesAreReplaced()
    {
        var store = await PreparedFlightStore();
        var sites = SitesSettingsDbStore.GetSitesForPlugin((int)FormMode.Flight).Count;

        // With the sites' data version unchanged, the update sets Error to "Empty data" and the
        // stored sites stay as they were.
        await store.UpdateListSites((int)FormMode.Flight, true);
        Assert.Equal("Empty data", store.Error.Message);
        Assert.Equal(sites, SitesSettingsDbStore.GetSitesForPlugin((int)FormMode.Flight).Count);

        var path = Path.Combine(TestPlatform.ServerData, "sites.json");
        var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(path));
        // Raising plugin 1's plugin_data_version to 2 and removing jetcompare makes the server's
        // sites list newer than the stored one.
        var flight = data["plugins"].First(p => (int)p["id_plugin"] == 1);
        flight["plugin_data_version"] = 2;
        flight["sites"].First(s => (string)s["site_name"] == "jetcompare").Remove();
        File.WriteAllText(path, data.ToString());

        await store.UpdateListSites((int)FormMode.Flight, true);
        // The stored list is replaced rather than merged: jetcompare is gone and skyfare remains.
        Assert.DoesNotContain(SitesSettingsDbStore.GetSitesForPlugin((int)FormMode.Flight), s => s.SiteName == "jetcompare");
        Assert.Contains(SitesSettingsDbStore.GetSitesForPlugin((int)FormMode.Flight), s => s.SiteName == "skyfare");
    }

    [Fact]
    public async Task TestQueriesAreStoredAndADatabaseErrorIsLoggedAndGivesNull()
    {
        await PreparedFlightStore();
        var queries = new SitesQueryStore();
        await queries.UpdateListSitesQueriesAsync();
        // The first query sent again without its request.
        SitesQueryDbStore.InsertOrUpdateSettingsSites(new List<Models.Response.SiteQuery> { new() { IdTestQuery = 1, Name = "No request", IdPlugin = 1, IdType = 1 } });

        queries.GetListSitesQueriesAsync(1);
        // The query sent again with IdTestQuery 1 replaced the stored one and now shows as "No
        // request" with type 1.
        Assert.Equal(new[] { "No request:1", "One way:2" }, queries.SitesQueries.Select(q => q.Name + ":" + q.IdType));

        await Db.Connection.DropTableAsync<Models.Response.SiteQuery>();
        await Db.Connection.DropTableAsync<SiteSettings>();
        // With both tables dropped, the update and the read fail; SitesQueries and
        // GetSitesForPlugin come back null instead of throwing.
        await queries.UpdateListSitesQueriesAsync();
        queries.GetListSitesQueriesAsync(1);
        Assert.Null(queries.SitesQueries);
        Assert.Null(SitesSettingsDbStore.GetSitesForPlugin((int)FormMode.Flight));
    }

    [Fact]
    public async Task ASearchAfterACancelRunsAndOutdatedSettingsAreAnswered1001()
    {
        var store = await PreparedFlightStore();
        var request = new FlightSearchRequestData { TripInfo = new List<Models.TripInfo.FlightTripInfo>(), IdFlightType = 1, SettingsVersion = store.SettingsVersion };
        // A token source that is already cancelled is handed to the service, and the next search
        // must still run.
        var cancelled = new CancellationTokenSource();
        cancelled.Cancel();
        HandleRequestService.Instance.SetTokenSource(cancelled);

        var current = await HandleRequestService.Instance.HandleSearchRequest(1, FenrolixJsonConvert.SerializeObject(request));
        Assert.True(current.ResponseObject.Success);
        Assert.NotEmpty(current.ResponseObject.Data.SitesList);

        TestPlatform.SetServerSettingsVersion(FormMode.Flight, 2);
        // The request still carries version 1 while the server now has 2, so the answer is a
        // NeedUpdateSettings error.
        var outdated = await HandleRequestService.Instance.HandleSearchRequest(1, FenrolixJsonConvert.SerializeObject(request));
        Assert.Equal(ErrorCode.NeedUpdateSettings, outdated.ResponseError.Code);
    }

    [Fact]
    public async Task AnOutdatedAppIsToldToUpdateAndSearchesStayBlocked()
    {
        var store = await PreparedFlightStore();
        // The app's build from TestPlatformDetails is "1", which is below min_app_build 2.
        File.WriteAllText(Path.Combine(TestPlatform.ServerData, "app.json"), "{\"min_app_build\":2,\"upgrade_message\":\"Update\"}");

        await store.UpdateSettings(true);

        Assert.Equal("Update", Settings.UpgradeMessage);
        Assert.False(Utils.CheckIfAppIsUpToDate());
        // The upgrade message is stored in Settings and also shown to the user through
        // IUserInteraction.
        Assert.Contains("Update", TestPlatform.UserInteraction.Messages);
    }

    [Fact]
    public async Task RecentSitesKeepOneSearchPerFormHashLatestFirst()
    {
        TestPlatform.Reset();
        await new MigrationDb().Run(Db.Connection);
        var older = new Search { FormHash = 1, FormMode = 1, Name = "JFK - LAX", Updated = DateTime.UtcNow.AddHours(-1) };
        var newer = new Search { FormHash = 2, FormMode = 1, Name = "JFK - SFO", Updated = DateTime.UtcNow, IsPersistent = true };
        RecentSitesStore.InsertOrUpdate(older);
        RecentSitesStore.InsertOrUpdate(newer);
        RecentSitesStore.InsertOrUpdate(new Search { FormHash = 3, FormMode = 4, Name = "Paris", Updated = DateTime.UtcNow });
        // A second search with FormHash 1 replaces the first one; its Updated time is two hours
        // old.
        RecentSitesStore.InsertOrUpdate(new Search { FormHash = 1, FormMode = 1, Name = "JFK - LAX again", Updated = DateTime.UtcNow.AddHours(-2) });
        RecentSitesStore.InsertOrUpdate(new SearchSite { IdSearch = older.Id, IdSettingsSite = 7, Title = "SkyFare" });
        // A second site with the same search and IdSettingsSite replaces the earlier one.
        RecentSitesStore.InsertOrUpdate(new SearchSite { IdSearch = older.Id, IdSettingsSite = 7, Title = "SkyFare again" });
        RecentSitesStore.InsertOrUpdate(new SearchSite { IdSearch = newer.Id, IdSettingsSite = 8, Title = "JetCompare" });

        // SearchList(1) keeps only form mode 1, so Paris is left out, and it holds one entry per
        // FormHash with the latest Updated first.
        Assert.Equal(new[] { "JFK - SFO", "JFK - LAX again" }, RecentSitesStore.SearchList(1).Select(s => s.Name));
        Assert.Equal("JFK - SFO", RecentSitesStore.LastQuery(1).Name);
        Assert.True(RecentSitesStore.HasPersistentQuery());
        Assert.Equal("JFK - SFO", Assert.Single(RecentSitesStore.Persistent()).Name);
        Assert.Equal("SkyFare again", Assert.Single(RecentSitesStore.SearchSiteListByFormHash(1, 1)).Title);
        // FormHash 1 exists only under form mode 1, so asking for it under form mode 4 gives null.
        Assert.Null(RecentSitesStore.SearchSiteListByFormHash(1, 4));
        // The sites of every form-mode-1 search are listed, with the newer search's JetCompare
        // first.
        Assert.Equal(new[] { "JetCompare", "SkyFare again" }, RecentSitesStore.SearchSitesFromRecentSitesStore(1).Select(s => s.Title));
    }

    [Fact]
    public void GeocodingGivesTheCountryOfACoordinate()
    {
        TestPlatform.Reset();
        // GoogleApisHelper sends its request to the replacement server through FENROLIX_GEO_HOST.
        // A coordinate for which the server gives no country returns null.
        Assert.Equal("FR", new GoogleApisHelper(48.85, 2.35).GetCountryCode());
        Assert.Null(new GoogleApisHelper(0, -30).GetCountryCode());
    }
}

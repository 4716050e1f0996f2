/*
 * Tests the airport and city search stores and the location loading done by MigrationDb, each test
 * on a fresh database. Start resets the test platform and runs the migration so the location
 * tables hold their rows before any store is queried. The tests check how search results are
 * ordered and filtered, the formatting helpers, the city drop-down filter that fills
 * LocationAdapter, and when a later migration run loads the locations again.
 */
using Fenrolix.Helpers;
using Fenrolix.Models.LocationModels;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;

namespace Fenrolix.Tests;

public class LocationStoresTests
{
    /// <summary>
    /// Reset points Db at a new, empty database in a new folder, so the migration has to follow it
    /// before a store can find anything.
    /// </summary>
    private static async Task Start()
    {
        TestPlatform.Reset();
        await new MigrationDb().Run(Db.Connection);
    }

    [Fact]
    public async Task AirportSearchPutsTheExactCodeFirstAndSkipsThePickedText()
    {
        await Start();

        // "Adelaide Airport" contains "del" and sorts before Delhi, yet the code DEL comes first.
        var airports = AirportStore.FilterAirportsDependsAutofilled("del", null);
        Assert.Equal(new[] { "DEL", "ADL" }, airports.Select(a => a.Code));
        // FoundByCode marks entries matched on their code: DEL is matched on its code, and ADL
        // only on its name.
        Assert.True(airports[0].FoundByCode);
        Assert.False(airports[1].FoundByCode);

        // The autofilled argument may be null or empty; "london" matches names only, and both
        // London airports come back with LGW before LHR.
        Assert.Equal(new[] { "LGW", "LHR" }, AirportStore.FilterAirportsDependsAutofilled("london", "").Select(a => a.Code));
        // Codes starting with the text come before names containing it.
        Assert.Equal(new[] { "LAS", "LAX" }, AirportStore.FilterAirportsDependsAutofilled("la", "").Take(2).Select(a => a.Code));

        Assert.Equal("Delhi Indira Gandhi International (DEL), IN", AirportStore.FormatAirport(airports[0]));
        // The second argument is the text already picked. When the typed text equals it, nothing
        // is returned, for airports and cities alike.
        Assert.Empty(AirportStore.FilterAirportsDependsAutofilled("JFK", "JFK"));
        Assert.Empty(AirportStore.FilterAirportsAndCitiesDependsAutofilled("Paris", "Paris"));
        // A single letter gives no results, and text that matches nothing gives an empty list, not
        // null.
        Assert.Empty(AirportStore.FilterAirportsDependsAutofilled("d", null));
        Assert.Empty(AirportStore.FilterAirportsDependsAutofilled("zzz", null));
    }

    [Fact]
    public async Task AirportAndCitySearchAddsCitiesWithoutCodeUnderTheCityId()
    {
        await Start();
        var paris = await Db.Connection.Table<City>().Where(c => c.Name == "Paris").FirstAsync();

        var found = AirportStore.FilterAirportsAndCitiesDependsAutofilled("paris", null);

        // Cities follow the airports as entries with an empty Code. The city entry's Id is the
        // city's own id.
        Assert.Equal(new[] { "CDG", "ORY", "" }, found.Select(a => a.Code));
        var city = found[2];
        Assert.Equal(paris.Id, city.Id);
        // For a city entry, GetCityId gives its Id and GetAirportId gives null.
        Assert.Equal(paris.Id, Airport.GetCityId(city));
        Assert.Null(Airport.GetAirportId(city));
        // A numeric code is a city's too.
        Assert.Null(Airport.GetAirportId(new Airport { Id = paris.Id, Code = "123" }));
        Assert.Equal(paris.Id, Airport.GetCityId(new Airport { Id = paris.Id, Code = "123" }));
        // A city is formatted as name and country. An airport is formatted as its name, the code
        // in brackets, then the country.
        Assert.Equal("Paris, FR", AirportStore.FormatAirportAndCity(city));
        Assert.Equal("Paris Charles de Gaulle (CDG), FR", AirportStore.FormatAirportAndCity(found[0]));
        // A state, when given, goes between the name and the country, as in "NY, US" and "MA, US".
        Assert.Equal("New York John F. Kennedy International (JFK), NY, US", AirportStore.FormatAirport("JFK", "New York John F. Kennedy International", "NY", "US"));
        Assert.Equal("Boston, MA, US", AirportStore.FormatCity("Boston", "MA", "US"));
        // Both formatters return an empty string for a null entry.
        Assert.Equal(string.Empty, AirportStore.FormatAirport(null));
        Assert.Equal(string.Empty, AirportStore.FormatAirportAndCity(null));
    }

    [Fact]
    public async Task CitySearchPutsNameStartsFirstAndHonoursTheLimit()
    {
        await Start();

        // Tokyo and Toronto start with "to" and come before Boston, which only contains it.
        var cities = CityStore.FilterCitiesByName("to", 10);
        Assert.Equal(new[] { "Tokyo", "Toronto", "Boston" }, cities.Select(c => c.Name));
        Assert.All(cities, c => Assert.True(c.FoundByName));
        // The limit is applied after ordering, so a limit of 2 keeps only the two names that start
        // with the text.
        Assert.Equal(new[] { "Tokyo", "Toronto" }, CityStore.FilterCitiesByName("to", 2).Select(c => c.Name));

        // With a limit of 20, "an" matches more than 3 cities, so a limit of 3 must cut the list
        // to exactly 3.
        Assert.True(CityStore.FilterCitiesByName("an", 20).Count > 3);
        Assert.Equal(3, CityStore.FilterCitiesByName("an", 3).Count);
        // Text that is only whitespace finds no city.
        Assert.Empty(CityStore.FilterCitiesByName(" ", 10));
        // An empty state is left out together with its comma.
        Assert.Equal("London, GB", CityStore.FormatCity("London", "", "GB"));
    }

    /// <summary>The city field's filter, searching and publishing as the drop-down has it do.</summary>
    private sealed class CityFilter(Droid.Adapters.LocationAdapter adapter) : Droid.Adapters.LocationFilter(adapter)
    {
        /// <summary>
        /// PerformFiltering and PublishResults are protected, so this subclass exposes them and
        /// runs both on the test thread. Android's Filter.filter would run the search on a worker
        /// thread instead.
        /// </summary>
        public void Run(string text) => PublishResults(null, PerformFiltering(new Java.Lang.String(text)));
    }

    [Fact]
    public async Task CitySuggestionsListTheCitiesTheFilterFinds()
    {
        await Start();
        var adapter = new Droid.Adapters.LocationAdapter(null);

        new CityFilter(adapter).Run("to");

        // The adapter now holds the same three cities that FilterCitiesByName("to", …) returns.
        Assert.Equal(3, adapter.Count);
    }

    [Fact]
    public async Task LocationsAreLoadedOnceAndAgainForANewBuildOrVersion()
    {
        await Start();
        // After the first run there are 40 airports and 12 countries, and the build date and DB
        // version are recorded in Settings.
        Assert.Equal(40, await Db.Connection.Table<Airport>().CountAsync());
        Assert.Equal(12, await Db.Connection.Table<Country>().CountAsync());
        Assert.Equal(DialogService.BuildInfo().BuildDate, Settings.BuildDateInitDb);
        Assert.Equal(MigrationDb.Version, Settings.DBVersion);
        var tables = await Db.Connection.QueryScalarsAsync<string>("SELECT name FROM sqlite_master WHERE type = 'table'");
        var expected = new[]
        {
            "airport", "city", "country", "state", "start_settings", "start_sites_settings", "settings_sites", "scripts",
            "script_options", "site_filter", "filter", "filter_plugin", "SiteQuery", "cache", "search", "search_site",
            "favorite_sites", "historyQuery", "DataHistoryQuery", "background_settings", "db_maintenance"
        };
        // Except checks only that every expected table exists; extra tables do not fail the test.
        Assert.Empty(expected.Except(tables));

        // The build date and version are unchanged, so a second run does not reload the data and
        // the deleted JFK stays missing.
        await Db.Connection.Table<Airport>().DeleteAsync(a => a.Code == "JFK");
        await new MigrationDb().Run(Db.Connection);
        Assert.Empty(AirportStore.FilterAirportsDependsAutofilled("JFK", null));

        // A stored build date that differs from the current build makes the migration load the
        // locations again. JFK returns and the count is back at 40, with no duplicates.
        Settings.BuildDateInitDb = "2000-01-01 00:00:00";
        await new MigrationDb().Run(Db.Connection);
        Assert.Equal("JFK", AirportStore.FilterAirportsDependsAutofilled("JFK", null)[0].Code);
        Assert.Equal(40, await Db.Connection.Table<Airport>().CountAsync());

        await Db.Connection.Table<Airport>().DeleteAsync(a => a.Code == "JFK");
        // A stored DB version lower than MigrationDb.Version also triggers a reload.
        Settings.DBVersion = MigrationDb.Version - 1;
        await new MigrationDb().Run(Db.Connection);
        Assert.Equal(40, await Db.Connection.Table<Airport>().CountAsync());
    }
}

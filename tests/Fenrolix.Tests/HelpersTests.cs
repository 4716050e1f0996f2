/*
 * Checks small helpers on their own: the Unix-seconds JSON converter, JavaScript comment
 * stripping, traveller counters, the URL chosen for the web view, the Android min–max input
 * filter, email checks, site filter data built from a search, and the validity of stored flight
 * searches. Tests that depend on shared settings or the database begin with TestPlatform.Reset.
 * The stored-search test also runs the migration and loads the flight start settings, because
 * validity is checked against known classes and traveller types.
 */
using Fenrolix.Converters;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.LocationModels;
using Fenrolix.Models.Requests;
using Fenrolix.Models.Response;
using Fenrolix.Models.Search;
using Fenrolix.Models.TripInfo;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Newtonsoft.Json;

namespace Fenrolix.Tests;

public class HelpersTests
{
    /// <summary>
    /// Holds one nullable date through the converter, so reading and writing can both be checked on
    /// a one-field JSON object.
    /// </summary>
    private class Stamped
    {
        [JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime? When { get; set; }
    }

    [Fact]
    public void TimestampConverterReadsAndWritesUnixSeconds()
    {
        // 86400 seconds is exactly one day after the Unix epoch, read as UTC.
        var read = JsonConvert.DeserializeObject<Stamped>("{\"When\":86400}");
        Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), read.When);
        Assert.Equal("{\"When\":86400}", JsonConvert.SerializeObject(read));
        Assert.Null(JsonConvert.DeserializeObject<Stamped>("{\"When\":null}").When);
        // A number written as a string is refused rather than parsed.
        Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<Stamped>("{\"When\":\"86400\"}"));
    }

    [Fact]
    public void JavascriptHelperStripsCommentsButNotStrings()
    {
        // The line comment's text goes but its newline stays, the block comment goes, and the "//"
        // inside the string is kept.
        Assert.Equal("var a = \"//x\"; \nb();", JavascriptHelper.StripComments("var a = \"//x\"; // note\nb();/* c */"));
        Assert.Equal("a();" + Environment.NewLine + "b(\"/*k*/\");", JavascriptHelper.RemoveComment("a();// one\nb(\"/*k*/\");/* two */"));
        // The "//" inside a quoted URL is not taken for a comment.
        Assert.Equal("go('http://a.example/');" + Environment.NewLine + "b();", JavascriptHelper.RemoveComment("go('http://a.example/');// one\nb();"));
    }

    [Fact]
    public void TravelerTypeCountersAddTheirOwnCategories()
    {
        var travelers = new List<TravelerType>
        {
            new TravelerType { IdTravelerType = TravelerType.Adult, Count = 2 },
            new TravelerType { IdTravelerType = TravelerType.Senior, Count = 1 },
            new TravelerType { IdTravelerType = TravelerType.Child, Count = 3 },
            new TravelerType { IdTravelerType = TravelerType.Infant, Count = 1 },
            new TravelerType { IdTravelerType = TravelerType.ChildAges, Count = 1 },
            new TravelerType { IdTravelerType = TravelerType.ChildAges, Count = 0 },
            new TravelerType { IdTravelerType = TravelerType.ChildAges, Count = 7 },
        };

        Assert.Equal(2, TravelerType.AdultsCount(travelers));
        Assert.Equal(1, TravelerType.SeniorsCount(travelers));
        Assert.Equal(1, TravelerType.FlightInfantsCount(travelers));
        Assert.Equal(2, TravelerType.HotelInfantsCount(travelers));
        Assert.Equal(3, TravelerType.FlightAdultsSeniorCount(travelers));
        // Traced sums: adults and seniors give 2+1=3, the 3 children bring it to 6, and the single
        // infant makes 7; the ChildAges rows (1, 0, 7) add nothing to these totals.
        Assert.Equal(6, TravelerType.TravellersCount(travelers));
        Assert.Equal(7, TravelerType.AllTravellersCount(travelers));
        Assert.Equal(7, TravelerType.TravellersWithInfantsCount(travelers));
        // A null list counts as zero.
        Assert.Equal(0, TravelerType.AdultsCount(null));
    }

    [Fact]
    public void FormatUrlOpensTheDefaultUrlWhenTheScriptIsSkippedAndTheBundledBlankPage()
    {
        TestPlatform.Reset();
        var debugSite = new ResultSite { Url = "https://a.example/search", DefaultUrl = "https://a.example/", IsDebug = true };
        // While PRODUCTION keeps its reset value, a debug site opens its DefaultUrl; without one
        // it falls back to Url.
        Assert.Equal("https://a.example/", Utils.FormatUrl(debugSite));
        debugSite.DefaultUrl = null;
        Assert.Equal("https://a.example/search", Utils.FormatUrl(debugSite));
        // With PRODUCTION off, a debug site opens its search Url even when it has a DefaultUrl.
        DeveloperOptions.PRODUCTION = false;
        Assert.Equal("https://a.example/search", Utils.FormatUrl(new ResultSite { Url = "https://a.example/search", DefaultUrl = "https://a.example/", IsDebug = true }));
        // A blank.html address is replaced by the page bundled with the app.
        Assert.Equal("file:///android_asset/blank.html", Utils.FormatUrl(new ResultSite { Url = "https://api.sample.example/blank.html" }));
    }

    /// <summary>What the min–max filter makes of <paramref name="typed"/> put at <paramref name="at"/> into a field holding <paramref name="field"/>: null takes it.</summary>
    private static Java.Lang.ICharSequence Filter(int min, int max, string field, int at, string typed) =>
        new Droid.InputFilters.InputFilterMinMax(min, max).FilterFormatted(new Java.Lang.String(typed), 0, typed.Length, Android.Text.Html.FromHtml(field), at, at);

    [Fact]
    public void TheMinMaxFilterChecksTheNumberAnEditInsideTheFieldMakes()
    {
        // Typing 1 before 2 makes 12, which is inside 1–20, so it is taken (null); typing 3 before
        // 1 makes 31, above 20, so it is refused.
        Assert.Null(Filter(1, 20, "2", 0, "1"));
        Assert.NotNull(Filter(1, 20, "1", 0, "3"));
    }

    [Fact]
    public void TheMinMaxFilterTakesTheFirstDigitsOfANumberAboveATwoDigitMinimum()
    {
        // With a minimum of 10, a lone 1 is taken because 10–19 can still follow, and 1 then 5
        // makes 15; a leading 0 can start no number from 10 to 99.
        Assert.Null(Filter(10, 99, "", 0, "1"));
        Assert.Null(Filter(10, 99, "1", 1, "5"));
        Assert.NotNull(Filter(10, 99, "", 0, "0"));
    }

    [Fact]
    public void IsValidEmailTakesPlainAddressesOnly()
    {
        // Multi-part domains pass, while a missing domain, a one-letter last part and an .info
        // address fail.
        Assert.True(Utils.IsValidEmail("a@b.co.uk"));
        Assert.True(Utils.IsValidEmail("first.last@example.com"));
        Assert.False(Utils.IsValidEmail("abc@"));
        Assert.False(Utils.IsValidEmail("a@b.c"));
        Assert.False(Utils.IsValidEmail("user@example.info"));
    }

    [Fact]
    public void FilterDataHoldsTheSearchesTravellersLocationsAndType()
    {
        TestPlatform.Reset();
        var roomTravelers = new RoomTravelers();
        // Two adults plus two child ages, 7 and 1.
        roomTravelers.InitAges(new List<TravelerType>
        {
            new TravelerType { IdTravelerType = TravelerType.Adult, Count = 2 },
            new TravelerType { IdTravelerType = TravelerType.ChildAges, Count = 7 },
            new TravelerType { IdTravelerType = TravelerType.ChildAges, Count = 1 },
        });
        FilterHepler.InitFilteredList(roomTravelers);
        FilterHepler.InitFlightFilters(new FlightSearchRequestData
        {
            IdFlightType = FlightTripType.OneWay,
            IdsClassOfService = new List<int> { 2 },
            TripInfo = new List<FlightTripInfo>
            {
                new FlightTripInfo { FromLocationInfo = new LocationInfo { Airport = "JFK", CountryCode = "US", City = "New York" }, ToLocationInfo = new LocationInfo { City = "Paris", CountryCode = "FR" }, IdTime = 3 },
            }
        });

        var data = FilterHepler.SiteFilterData;
        Assert.Equal("US", data[FilterConstants.LocationCountries]);
        // Traced: 2 adults plus 2 children from the ages make 4 travellers; the oldest child is 7
        // and the youngest infant age is 1.
        Assert.Equal(4, data[FilterConstants.MaxTravelers]);
        Assert.Equal(7, data[FilterConstants.MaxChildrenAge]);
        Assert.Equal(1, data[FilterConstants.MinInfantAge]);
        Assert.False(data.ContainsKey(FilterConstants.MaxRooms));
        Assert.Equal("true", data[FilterConstants.IsOneWay]);
        Assert.Equal(new List<string> { "2" }, data[FilterConstants.ClassOfService]);
        // Both the origin and the destination countries are listed.
        Assert.Equal(new List<string> { "FR", "US" }, data[FilterConstants.Countries]);
        // The origin gives an airport and the destination only a city, so FromAirportOnly and
        // ToCityOnly are true and AirportOnly is false.
        Assert.Equal(true, data[FilterConstants.FromAirportOnly]);
        Assert.Equal(true, data[FilterConstants.ToCityOnly]);
        Assert.Equal(false, data[FilterConstants.AirportOnly]);
        Assert.Equal(new List<string> { "3" }, data[FilterConstants.Times]);
    }

    [Fact]
    public async Task AStoredFlightSearchIsValidOnlyWithFutureDatesAndKnownClassesAndTravellers()
    {
        TestPlatform.Reset();
        // Validity is checked against stored classes and traveller types, so the migration runs
        // and the flight settings are loaded first.
        await new MigrationDb().Run(Db.Connection);
        await FlightStartSettingsStore.Instance.CheckIfSettingsPrepare();
        Search Stored(string date, int classOfService, int traveller) => new Search
        {
            SearchRequestData = FenrolixJsonConvert.SerializeObject(new FlightSearchRequestData
            {
                TripInfo = new List<FlightTripInfo> { new FlightTripInfo { Date = date } },
                IdsClassOfService = new List<int> { classOfService },
                Travellers = new Dictionary<int, List<int>> { { traveller, new List<int> { 1 } } }
            })
        };
        var future = DateTime.Today.AddDays(5).ToString("yyyy-MM-dd");

        // Class 1 and traveller type 2 are known; an unknown 99 in either place, a past date or a
        // null search is refused.
        Assert.True(FlightSearchRequestData.IsValid(Stored(future, 1, 2)));
        Assert.False(FlightSearchRequestData.IsValid(Stored(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), 1, 2)));
        Assert.False(FlightSearchRequestData.IsValid(Stored(future, 99, 2)));
        Assert.False(FlightSearchRequestData.IsValid(Stored(future, 1, 99)));
        Assert.False(FlightSearchRequestData.IsValid(null));
    }
}

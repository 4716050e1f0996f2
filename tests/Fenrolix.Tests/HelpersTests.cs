using Fenrolix.Converters;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Newtonsoft.Json;

namespace Fenrolix.Tests;

public class HelpersTests
{
    private class Stamped
    {
        [JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime? When { get; set; }
    }

    [Fact]
    public void TimestampConverterReadsAndWritesUnixSeconds()
    {
        var read = JsonConvert.DeserializeObject<Stamped>("{\"When\":86400}");
        Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), read.When);
        Assert.Equal("{\"When\":86400}", JsonConvert.SerializeObject(read));
        Assert.Null(JsonConvert.DeserializeObject<Stamped>("{\"When\":null}").When);
        Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<Stamped>("{\"When\":\"86400\"}"));
    }

    [Fact]
    public void JavascriptHelperStripsCommentsButNotStrings()
    {
        Assert.Equal("var a = \"//x\"; \nb();", JavascriptHelper.StripComments("var a = \"//x\"; // note\nb();/* c */"));
        Assert.Equal("a();" + Environment.NewLine + "b(\"/*k*/\");", JavascriptHelper.RemoveComment("a();// one\nb(\"/*k*/\");/* two */"));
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
        Assert.Equal(6, TravelerType.TravellersCount(travelers));
        Assert.Equal(7, TravelerType.AllTravellersCount(travelers));
        Assert.Equal(7, TravelerType.TravellersWithInfantsCount(travelers));
        Assert.Equal(0, TravelerType.AdultsCount(null));
    }
}

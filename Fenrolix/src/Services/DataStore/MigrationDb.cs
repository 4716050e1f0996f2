using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Models.LocationModels;
using Fenrolix.Models.Search;
using Fenrolix.Models.SitesModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SQLite;

namespace Fenrolix.Services.DataStore
{
    /// <summary>
    /// Creates the app's tables and loads the airports, cities, countries and states shipped in
    /// Data/locations.json.
    /// </summary>
    public class MigrationDb : IMigrationDb
    {
        /// <summary>
        /// Raise it when the tables or the location data change, so installed apps load the data
        /// again.
        /// </summary>
        public const int Version = 1;

        private const string LocationsResource = "Fenrolix.Data.locations.json";

        /// <summary>
        /// The location data is loaded on a database older than Version or first opened by
        /// another build; it then replaces the rows of those four tables.
        /// </summary>
        public async Task Run(SQLiteAsyncConnection db)
        {
            // The airport table comes first: the index name idx_code is also used by country and
            // state, and only the first table to use it gets the index.
            await db.CreateTableAsync<Airport>();
            await db.CreateTableAsync<City>();
            await db.CreateTableAsync<Country>();
            await db.CreateTableAsync<State>();
            await db.CreateTableAsync<StartSettings>();
            await db.CreateTableAsync<StartSitesSettings>();
            await db.CreateTableAsync<SiteSettings>();
            await db.CreateTableAsync<Script>();
            await db.CreateTableAsync<ScriptOptions>();
            await db.CreateTableAsync<SiteFilter>();
            await db.CreateTableAsync<Filter>();
            await db.CreateTableAsync<FilterPlugin>();
            await db.CreateTableAsync<Fenrolix.Models.Response.SiteQuery>();
            await db.CreateTableAsync<Cache>();
            await db.CreateTableAsync<Search>();
            await db.CreateTableAsync<SearchSite>();
            await db.CreateTableAsync<FavoriteSites>();
            await db.CreateTableAsync<HistoryQuery>();
            await db.CreateTableAsync<DataHistoryQuery>();
            await db.CreateTableAsync<BackgroundSettings>();
            await db.CreateTableAsync<DbMaintentance>();

            var buildDate = DialogService.BuildInfo().BuildDate;
            if (Settings.DBVersion >= Version && Settings.BuildDateInitDb == buildDate)
                return;

            var locations = ReadLocations();
            await db.RunInTransactionAsync(tran =>
            {
                tran.DeleteAll<Airport>();
                tran.DeleteAll<City>();
                tran.DeleteAll<Country>();
                tran.DeleteAll<State>();
                tran.InsertAll(locations.Airports);
                tran.InsertAll(locations.Cities);
                tran.InsertAll(locations.Countries);
                tran.InsertAll(locations.States);
            });

            Settings.DBVersion = Version;
            Settings.BuildDateInitDb = buildDate;
        }

        /// <summary>
        /// The file's keys are the column names; snake_case naming maps them onto the models'
        /// properties (names the models set with JsonProperty are kept, matched ignoring case).
        /// </summary>
        private static Locations ReadLocations()
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() }
            };
            using (var stream = typeof(MigrationDb).Assembly.GetManifestResourceStream(LocationsResource))
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<Locations>(reader.ReadToEnd(), settings);
            }
        }

        private class Locations
        {
            public List<Country> Countries { get; set; }
            public List<State> States { get; set; }
            public List<City> Cities { get; set; }
            public List<Airport> Airports { get; set; }
        }
    }
}

/*
 * Test query for site searches that is read from JSON and also stored as an SQLite row through the
 * same properties. Assigning Json derives IdType from the request JSON when the plugin is flight
 * or package. The site name list is marked Ignore for SQLite and is persisted only through
 * IdSitesString as JSON text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Models.Requests;

namespace Fenrolix.Models.Response
{
    public class SiteQuery
    {
        /// <summary>
        /// The JSON id_test_query doubles as the SQLite primary key column id, so each test query
        /// id identifies one row.
        /// </summary>
        [PrimaryKey, JsonProperty("id_test_query"), Column("id")]
        public int IdTestQuery { get; set; }

        [JsonProperty("name"), Column("name")]
        public string Name { get; set; }

        [JsonProperty("first_param"), Column("first_param")]
        public string FirstParameter { get; set; }

        [JsonProperty("second_param"), Column("second_param")]
        public string SecondParameter { get; set; }

        [JsonProperty("notes"), Column("notes")]
        public string Notes { get; set; }

        [JsonProperty("id_plugin"), Column("id_plugin")]
        public int IdPlugin { get; set; }

        [JsonProperty("id_type"), Column("id_type")]
        public int IdType { get; set; }

        private string _json;
        /// <summary>
        /// JSON Object for requesting of websites
        /// Should be used in parallel with IdType
        /// </summary>
        [JsonProperty("json"), Column("json")]
        public string Json
        {
            get => _json;
            set
            {
                _json = value;
                // IdPlugin must already be set before Json, or IdType is not derived; with plugin
                // 1 IdType becomes the flight type. A null Json (or a JSON "null") leaves IdType
                // as it was.
                if (IdPlugin == (int)FormMode.Flight && value != null)
                {
                    // The flight type is taken only when the JSON deserializes to an object; a
                    // JSON "null" yields null data and the ?? keeps the old IdType.
                    var data = FenrolixJsonConvert.DeserializeObject<FlightSearchRequestData>(value);
                    IdType = data?.IdFlightType ?? IdType;
                }
                else if (IdPlugin == (int)FormMode.Package && value != null)
                {
                    // Package JSON is handled the same way, with IdPackageType taking the place of
                    // the flight type.
                    var data = FenrolixJsonConvert.DeserializeObject<PackageSearchRequestData>(value);
                    IdType = data?.IdPackageType ?? IdType;
                }
            }
        }

        /// <summary>
        /// Each get deserializes IdSitesString afresh, so editing the returned list does not change
        /// what is stored. Reassign the whole list to persist a change. A null IdSitesString gives
        /// a null list.
        /// </summary>
        [JsonProperty("site_names"), Ignore]
        public List<string> SitesNamesList {
            get => IdSitesString == null ? null : FenrolixJsonConvert.DeserializeObject<List<string>>(IdSitesString);
            set => IdSitesString = FenrolixJsonConvert.SerializeObject(value);
        }

        [JsonIgnore, Column("site_names")]
        public string IdSitesString { get; set; }

        /// <summary>
        /// Display text. For example, Name "Q", FirstParameter "A", SecondParameter "B" and Notes
        /// "n" give "Q - A - B (n)".
        /// </summary>
        public override string ToString()
        {
            return $"{Name} - {FirstParameter} - {SecondParameter} ({Notes})";
        }

    }
}

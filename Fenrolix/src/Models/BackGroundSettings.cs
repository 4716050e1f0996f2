/*
 * Holds the settings for one background site as it arrives from JSON and as it is stored in the
 * background_settings table through SQLite-net attributes. The two key lists exist only on the
 * JSON side, and the database keeps them as JSON text in FirstLevelKeysJson and
 * SecondLevelKeysJson. Callers run SerializeKeys before saving and DeserializeKeys after loading,
 * or the lists and their text columns fall out of step. IdQuery, JsonResponse and ErrorsCount are
 * kept only in the database and are skipped by JSON.
 */
using Newtonsoft.Json;
using Fenrolix.Helpers;
using SQLite;
using System.Collections.Generic;

namespace Fenrolix.Models
{
    [Table("background_settings")]
    public class BackgroundSettings
    {
        [PrimaryKey, AutoIncrement]
        [Column("id")]
        public int Id { get; set; }

        [JsonProperty("site_name")]
        [Column("site_name")]
        public string SiteName { get; set;  }

        [JsonProperty("url")]
        [Column("url")]
        public string Url { get; set; }

        [JsonProperty("next_url")]
        [Column("next_url")]
        public string NextUrl { get; set; }

        /// <summary>
        /// Stored in the price column but has no JsonProperty, so its JSON name comes from the
        /// serializer's default naming.
        /// </summary>
        [Column ("price")]
        public float LowestPrice { get; set; }

        [JsonProperty("regex")]
        [Column("regex")]
        public string Regex { get; set; }

        [Column("parameters")]
        [JsonProperty("parameters")]
        public string Parameters { get; set; }

        /// <summary>
        /// Marked Ignore because SQLite can't store a List, so FirstLevelKeysJson carries it to the
        /// database instead.
        /// </summary>
        [JsonProperty("first_level_keys")]
        [Ignore]
        public List<string> FirstLevelKeys { get; set; }
        [JsonIgnore]
        [Column("first_level_keys_json")]
        public string FirstLevelKeysJson { get; set; }
        [JsonProperty("second_level_keys")]
        [Ignore]
        public List<string> SecondLevelKeys { get; set; }
        [JsonIgnore]
        [Column("second_level_keys_json")]
        public string SecondLevelKeysJson { get; set; }
        [Indexed(Name = "idx_id_query"),Column("id_query")]
        [JsonIgnore]
        public int IdQuery { get; set; }

        [Column("json_response")]
        [JsonIgnore]
        public string JsonResponse { get; set; }

        [JsonIgnore]
        [Column("errors_count")]
        public int ErrorsCount { get; set; }

        /// <summary>
        /// Writes both lists into their text columns so they are saved with the row.
        /// </summary>
        public void SerializeKeys()
        {
            FirstLevelKeysJson = FenrolixJsonConvert.SerializeObject(FirstLevelKeys);
            SecondLevelKeysJson = FenrolixJsonConvert.SerializeObject(SecondLevelKeys);
        }

        /// <summary>
        /// Rebuilds both lists from their stored JSON text, the reverse of SerializeKeys.
        /// </summary>
        public void DeserializeKeys()
        {
            FirstLevelKeys = FenrolixJsonConvert.DeserializeObject<List<string>>(FirstLevelKeysJson);
            SecondLevelKeys = FenrolixJsonConvert.DeserializeObject<List<string>>(SecondLevelKeysJson);
        }
    }
}

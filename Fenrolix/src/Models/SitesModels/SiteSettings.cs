/*
 * Stores per-site display settings in settings_sites: icon, title, debug flag, country options,
 * click tracking and validity, plus two runtime-only flags.
 */
using Newtonsoft.Json;
using Fenrolix.Helpers;
using SQLite;
using System;
using System.Collections.Generic;

namespace Fenrolix.Models.SitesModels
{
    [Table("settings_sites")]
    public class SiteSettings : SiteBase
    {
        [Column("icon")]
        [JsonProperty("icon")]
        public string Icon { get; set; }

        [Column("title")]
        [JsonProperty("title")]
        public string Title { get; set; }

        [Column("is_debug")]
        [JsonProperty("is_debug")]
        public bool IsDebug { get; set; }

        /// <summary>
        /// Not a column: each read deserializes CountryOptionsInfoString into a new list, so edits
        /// to the returned list are lost unless it is assigned back; a null string reads as null.
        /// </summary>
        [Ignore]
        [JsonProperty("country_options")]
        public List<CountryOptionsInfo> CountryOptionsInfoList
        {
            get
            {
                return CountryOptionsInfoString != null ?
                    FenrolixJsonConvert.DeserializeObject<List<CountryOptionsInfo>>(CountryOptionsInfoString) : null;
            }
            set =>
                CountryOptionsInfoString = FenrolixJsonConvert.SerializeObject(value);
        }

        [JsonIgnore]
        [Column("country_options")]
        public string CountryOptionsInfoString { get; set; }

        [Column("valid")]
        [JsonIgnore]
        [Indexed]
        public bool Valid { get; set; } = true;

        [Column("clicked")]
        [JsonIgnore]
        public DateTime? Clicked { get; set; }

        /// <summary>
        /// Without a JsonProperty this is written to JSON under its property name, while Clicked
        /// and Valid are skipped by JSON.
        /// </summary>
        [Column("clicked_form_hash")]
        public int ClickedFormHash { get; set; }

        /// <summary>
        /// IsLast and IsVisited are neither stored nor serialized, so they are false after every
        /// load.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public bool IsLast { get; set; }

        [Ignore]
        [JsonIgnore]
        public bool IsVisited { get; set; }
    }
}

using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models.LocationModels;
using Fenrolix.Models.Requests;
using Fenrolix.Models.SitesModels;
using Fenrolix.Services.DataStore.StartSettingsStore;

using Newtonsoft.Json;

namespace Fenrolix.Models.Response
{
    /// <summary>
    /// Найденый сайт в результате поиска вместе с данными нужными для открытия страницы с результатом
    /// Обявлен как SitesList из результата поиска
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class ResultSite : BaseResponseData
    {
        /// <summary>
        /// Уникальный идентификатор сайта
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Название сайта
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Url сайта, который будет открыть
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Debug sites are not run on production builds; see DontRunScript.
        /// </summary>
        [JsonProperty("is_debug")]
        public bool IsDebug { get; set; }

        /// <summary>
        /// Js код, который нужно запустить на странице сайта
        /// </summary>
        [JsonProperty("script")]
        public string Script { get; set; }

        /// <summary>
        /// Fallback address kept next to Url.
        /// </summary>
        [JsonProperty("default_url")]
        public string DefaultUrl { get; set; }

        /// <summary>
        /// Иконка сайта
        /// </summary>
        [JsonProperty("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Mapped from the server's site type id.
        /// </summary>
        [JsonProperty("site_type_id")]
        public int SiteTypeId { get; set; }

        [JsonProperty("site_name")]
        public string SiteName { get; set; }

        /// <summary>
        /// Client-side state for the script being fetched; ignored by JSON.
        /// </summary>
        [JsonIgnore]
        public bool ScriptIsLoading { get; set; }

        /// <summary>
        /// Client-side copy of the form serialized for this site; never sent or read as JSON.
        /// </summary>
        [JsonIgnore]
        public string CurrentSerializedForm { get; set; }

        /// <summary>
        /// Client-side content after replacement; kept out of JSON.
        /// </summary>
        [JsonIgnore]
        public string ReplacedContent { get; set; }

        /// <summary>
        /// True only when the build is production and the site is flagged debug, so debug scripts
        /// still run on test builds.
        /// </summary>
        [JsonIgnore]
        public bool DontRunScript => SafeServiceContainer.Resolve<IPlatformDetails>().IsProduction() && IsDebug;
    }
}

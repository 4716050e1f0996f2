using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenrolix.Models.Response
{
    /// <summary>
    /// данные результатов поиска
    /// SitesList - список сайтов которые нужно посетить, чтобы получить результат по каждому из них(допольнительно спрашивать где перейти)
    /// </summary>
    public class SearchData : BaseResponseData
    {
        /// <summary>
        /// Null if the reply has no "sites" key, so callers must check before iterating.
        /// </summary>
        [JsonProperty("sites")]
        public List<ResultSite> SitesList { get; set; }
    }
}

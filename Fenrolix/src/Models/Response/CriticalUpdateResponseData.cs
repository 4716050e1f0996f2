using Newtonsoft.Json;

namespace Fenrolix.Models.Response
{
    /// <summary>
    /// данные ответа валидации без проверки токена
    /// </summary>
    public class CriticalUpdateResponseData : BaseResponseData
    {
        /// <summary>
        /// Флаг необходимости обновления настроек
        /// </summary>
        [JsonProperty("need_update_settings")]
        public bool NeedUpdateSettings { get; set; }

        /// <summary>
        /// Флаг необходимости обновления сайтов поиска
        /// </summary>
        [JsonProperty("need_update_site")]
        public bool NeedUpdateSites { get; set; }
    }
}

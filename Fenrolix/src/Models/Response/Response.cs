using System;
using Newtonsoft.Json;
using Fenrolix.Converters;
using Fenrolix.Helpers;
using Fenrolix.Models.Requests;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;

namespace Fenrolix.Models.Response
{
    /// <summary>
    /// структура ответа на любой запрос
    /// </summary>
    public class Response
    {
        /// <summary>
        /// успешно ли выполнен запрос
        /// </summary>
        [JsonProperty("success")]
        public bool Success { get; set; }

        /// <summary>
        /// обьект с описанием ошибки
        /// возвращается только в в случае вохникновения ошибки
        /// </summary>
        [JsonProperty("error")]
        public Error Error { get; set; }

        /// <summary>
        /// Рекомендуемое время до которого не нуждаемся в обновлении(неопределено если null)
        /// </summary>
        [JsonProperty(PropertyName = "next_update_time")]
        [JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime? ValidTill { get; set; }
    }
}

/*
 * Error object returned inside a failed response. It carries a numeric code and two message
 * strings, read from the code, message and errorMessage keys.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.Response
{
    /// <summary>
    /// структура ответа с ошибкой
    /// </summary>
    public class Error
    {
        public Error() { }

        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
    }
}

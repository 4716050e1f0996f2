using Newtonsoft.Json;

namespace Fenrolix.Models.Response
{
    /// <summary>
    /// данные ответа валидации с проверкой токена
    /// </summary>
    public class SignInData : BaseResponseData
    {
        /// <summary>
        /// Session token returned after sign-in.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// Login of the signed-in user.
        /// </summary>
        [JsonProperty("login")]
        public string Login { get; set; }

        /// <summary>
        /// User id comes back as a string, not a number.
        /// </summary>
        [JsonProperty("id_user")]
        public string IdUser { get; set; }
    }
}

/*
 * Sends every backend call as a JSON POST and wraps the reply. Each Handle method names a path and
 * a reply type, and the object overload serializes the body. The string overload builds the
 * request, adds the access token header when one is set, sends it with the current cancellation
 * token, deserializes the envelope and records an update-required error in Settings. Errors come
 * back in the result rather than as exceptions, and PostRequested runs after every call, whether
 * it failed or not.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Models.Requests;
using Fenrolix.Models.Requests.StatisticsModels;
using Fenrolix.Models.Response;
using Newtonsoft.Json.Linq;

namespace Fenrolix.Services
{
    /// <summary>
    /// What a backend call gave: the reply, or null and the error.
    /// </summary>
    public class RequestResult<T>
    {
        /// <summary>
        /// Stays null when sending the request or reading the reply threw.
        /// </summary>
        public T ResponseObject { get; set; }

        /// <summary>
        /// Holds the envelope's own error when it has one, otherwise an HTTP status error for a
        /// failed status, otherwise the exception message. It is null on success.
        /// </summary>
        public Error ResponseError { get; set; }
    }

    /// <summary>
    /// The backend client: one JSON POST per call to ApiEndpoints.Host, answered with the
    /// Models/Response envelope. A request runs until the token source set last is cancelled.
    /// </summary>
    public class HandleRequestService
    {
        /// <summary>
        /// A single client is shared by all calls, so its connections are reused.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        public static HandleRequestService Instance { get; } = new HandleRequestService();

        /// <summary>
        /// Called once a request has been answered.
        /// </summary>
        public Action PostRequested { get; set; }

        /// <summary>
        /// Cancelling the given source stops the requests in flight, and the next Post then swaps
        /// in a fresh source.
        /// </summary>
        public void SetTokenSource(CancellationTokenSource tokenSource)
        {
            _tokenSource = tokenSource;
        }

        public Task<RequestResult<BaseResponse<SettingsSitesResponse>>> HandleSettingsSitesRequest(SitesSettingsRequestData data) =>
            Post<SettingsSitesResponse>("api/sites-settings", data);

        /// <summary>
        /// The form's settings as raw JSON, kept as they came.
        /// </summary>
        public Task<RequestResult<BaseResponse<JObject>>> HandleSettingsRequest(int formModeId, SettingsRequestData data) =>
            Post<JObject>($"api/settings/{formModeId}", data);

        public Task<RequestResult<BaseResponse<SearchData>>> HandleSearchRequest(int formModeId, string searchRequestJson) =>
            Post<SearchData>($"api/search/{formModeId}", searchRequestJson);

        public Task<RequestResult<BaseResponse<List<SiteQuery>>>> HandleSiteQueryRequest(BaseResponseData data) =>
            Post<List<SiteQuery>>("api/site-queries", data);

        /// <summary>
        /// The reply is discarded, and callers can only await completion.
        /// </summary>
        public Task HandleTestQueryRequest(int formModeId, string json) =>
            Post<JToken>($"api/test-query/{formModeId}", json);

        public Task<RequestResult<BaseResponse<CriticalUpdateResponseData>>> HandleCriticalUpdateRequest(CriticalUpdateRequest data) =>
            Post<CriticalUpdateResponseData>("api/critical-update", data);

        public Task<RequestResult<BaseResponse<SignInData>>> HandleSignInRequest(SignInRequestData data) =>
            Post<SignInData>("api/sign-in", data);

        public Task<RequestResult<BaseResponse<JToken>>> HandleRateRequest(RateRequestData data) =>
            Post<JToken>("api/rate", data);

        public Task<RequestResult<BaseResponse<JToken>>> HandleEmailRequest(EmailRequestData data) =>
            Post<JToken>("api/email", data);

        public Task<RequestResult<BaseResponse<JToken>>> HandleStatisticsRequest(BaseStatisticsRequestData data) =>
            Post<JToken>("api/statistics", data);

        private Task<RequestResult<BaseResponse<T>>> Post<T>(string path, object data) =>
            Post<T>(path, FenrolixJsonConvert.SerializeObject(data));

        private async Task<RequestResult<BaseResponse<T>>> Post<T>(string path, string json)
        {
            var result = new RequestResult<BaseResponse<T>>();
            // A cancel stops the requests running then, not the ones started after it.
            if (_tokenSource.IsCancellationRequested)
                _tokenSource = new CancellationTokenSource();
            try
            {
                // TrimEnd leaves exactly one slash between host and path, so a host with a
                // trailing slash and one without both give host/api/rate.
                var request = new HttpRequestMessage(HttpMethod.Post, ApiEndpoints.Host.TrimEnd('/') + "/" + path)
                {
                    Content = new StringContent(json, Encoding.UTF8, "application/json")
                };
                if (!string.IsNullOrEmpty(Settings.AccessToken))
                    request.Headers.Add("X-Access-Token", Settings.AccessToken);

                // A non-success status doesn't throw here. The body is still read and parsed, so a
                // JSON error body reaches the caller.
                var response = await Client.SendAsync(request, _tokenSource.Token);
                var reply = FenrolixJsonConvert.DeserializeObject<BaseResponse<T>>(await response.Content.ReadAsStringAsync());
                result.ResponseObject = reply;
                if (reply?.Error?.Code == ErrorCode.NeedUpdateApp)
                {
                    // Searches stay blocked (Utils.CheckIfAppIsUpToDate) until a newer build runs.
                    Settings.UpgradeMessage = reply.Error.Message;
                    Settings.UpgradeMessageBuildDate = DialogService.BuildInfo().BuildDate;
                }
                // For example, a 404 whose JSON envelope carries no error yields Code 404 with the
                // reason phrase as its message.
                result.ResponseError = reply?.Error ?? (response.IsSuccessStatusCode ? null : new Error { Code = (int)response.StatusCode, Message = response.ReasonPhrase });
            }
            catch (Exception ex)
            {
                // Any failure ends here, including a cancel or a body that can't be parsed, and
                // its message becomes an error with no code.
                Logger.LogError(ex, nameof(HandleRequestService), path);
                result.ResponseError = new Error { Message = ex.Message };
            }

            // Runs after both the success path and the error path, once the result is filled.
            PostRequested?.Invoke();
            return result;
        }
    }
}

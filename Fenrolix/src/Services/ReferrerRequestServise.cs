using System.Threading.Tasks;
using Fenrolix.Helpers;
using Fenrolix.Models.Requests.StatisticsModels;

namespace Fenrolix.Services
{
    /// <summary>
    /// Sends the store's install referrer to the backend's statistics and keeps it for sign-in.
    /// </summary>
    public class ReferrerRequestServise
    {
        public void SendReferrerRequest(string referrer)
        {
            Settings.ReferrerInfo = referrer;
            Task.Run(() => HandleRequestService.Instance.HandleStatisticsRequest(
                new ReferrerStatisticsRequestData { StatisticsName = "referrer", ReferrerInfo = referrer }));
        }
    }
}

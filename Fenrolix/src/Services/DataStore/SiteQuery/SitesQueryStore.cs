/*
 * Holds the site-query list and the last Error for callers. GetListSitesQueriesAsync fills
 * SitesQueries from the local database. UpdateListSitesQueriesAsync fetches the list through
 * HandleRequestService, saves it with SitesQueryDbStore and then publishes it. After a failed
 * fetch, SitesQueries is null and Error says why.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenrolix.Services.DataStore.SiteQuery
{
    using Fenrolix.Models.Response;

    public class SitesQueryStore
    {
        public Error Error { get; set; }

        public List<SiteQuery> SitesQueries { get; set; } = new List<SiteQuery>();

        public bool IsPrepared { get; set; }

        public void GetListSitesQueriesAsync(int formModeId)
        {
            Error = null;
            SitesQueries = SitesQueryDbStore.GetSitesQueriesForPlugin(formModeId);
        }

        /// <summary>
        /// Error is cleared first, so after this call it reflects only this fetch.
        /// </summary>
        public async Task UpdateListSitesQueriesAsync()
        {
            Error = null;
            SitesQueries = await UpdateListSitesQueries();
        }

        public async Task<List<SiteQuery>> UpdateListSitesQueries()
        {
            HandleRequestService.Instance.PostRequested = null;

            var result = await new HandleRequestService().HandleSiteQueryRequest(new BaseResponseData());

            // A missing response object takes the service's ResponseError. A response without Data
            // gets a fixed "Empty data" error instead. Either way null is returned and nothing is
            // stored.
            if (result.ResponseObject == null)
            {
                Error = result.ResponseError;
                return null;
            }

            var response = result.ResponseObject;

            if (response?.Data == null)
            {
                Error = new Error { Message = "Empty data" };
                return null;
            }

            // Saves before returning, so a later GetListSitesQueriesAsync reads the same rows.
            SitesQueryDbStore.InsertOrUpdateSettingsSites(response.Data);

            return response.Data;
        }
    }
}

/*
 * Flight search request with trips, flight type, non-stop flag, travellers and class-of-service
 * ids. Equals decides whether two requests describe the same search. IsValid checks a stored
 * Search before it is reused: it deserializes the saved JSON, then rejects it if any trip date is
 * past or any id is unknown to FlightStartSettingsStore. Each rejection sets the static
 * ErrorMessage and logs a diagnostic containing the raw JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Fenrolix.Helpers;
using Fenrolix.Models.Response;
using Fenrolix.Models.Search;
using Fenrolix.Models.TripInfo;
using Fenrolix.Services;
using Fenrolix.Services.DataStore.StartSettingsStore;

namespace Fenrolix.Models.Requests
{
    /// <summary>
    /// Отправляемые в базу данные для поиска рейса
    /// </summary>
    public class FlightSearchRequestData : BaseSearchRequestData
    {
        /// <summary>
        /// обьект с путешественниками и их типов
        /// </summary>
        /// 
        [JsonProperty("trips")]
        public List<FlightTripInfo> TripInfo { get; set; }

        [JsonProperty("id_flight_type")]
        public int IdFlightType { get; set; }

        [JsonProperty("is_non_stop")]
        public bool IsNonStop { get; set; }

        [JsonProperty("travellers")]
        public Dictionary<int, List<int>> Travellers { get; set; }

        [JsonProperty("ids_class_of_service")]
        public List<int> IdsClassOfService { get; set; }

        /// <summary>
        /// Base fields are ignored. The trips, travellers and class-of-service collections go
        /// through Serialization.CompareSerializingObjectAsync, and the two scalars are compared by
        /// value. A null argument returns false.
        /// </summary>
        public bool Equals(FlightSearchRequestData obj)
        {
            if (obj == null)
                return false;
            return IsNonStop == obj.IsNonStop &&
                   IdFlightType == obj.IdFlightType &&
                   Serialization.CompareSerializingObjectAsync(TripInfo, obj.TripInfo) &&
                   Serialization.CompareSerializingObjectAsync(Travellers, obj.Travellers) &&
                   Serialization.CompareSerializingObjectAsync(IdsClassOfService, obj.IdsClassOfService);
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, so ErrorMessage names only the
        /// first problem. A null query returns false without setting ErrorMessage or logging.
        /// </summary>
        public static bool IsValid(Search.Search query)
        {
            if (query == null)
                return false;

            var flightSearchRequestData = FenrolixJsonConvert.DeserializeObject<FlightSearchRequestData>(query.SearchRequestData);
            if (flightSearchRequestData == null)
            {
                ErrorMessage = "FlightSearchRequestData.IsValid() flightSearchRequestData is null";
                SendErrorToWo(query.SearchRequestData);
                return false;
            }
            // One past date fails the whole search. For example, a two-leg trip whose first leg
            // date has already passed is rejected even if the return date is still ahead.
            if (flightSearchRequestData.TripInfo.Any(tripInfo => DateTimeHelper.DateInThePast(tripInfo.Date)))
            {
                ErrorMessage = "FlightSearchRequestData.IsValid() DateInThePast";
                SendErrorToWo(query.SearchRequestData);
                return false;
            }
            // Every class-of-service id must match an Id in the current ClassOfServiceList. An
            // empty IdsClassOfService list passes this check.
            if (flightSearchRequestData.IdsClassOfService.Any(id => FlightStartSettingsStore.Instance.ClassOfServiceList.FirstOrDefault(t => t.Id.Equals(id)) == null))
            {
                ErrorMessage = "FlightSearchRequestData.IsValid() missed class of service";
                SendErrorToWo(query.SearchRequestData);
                return false;
            }
            
            // Only the dictionary keys are checked against TravellersList; the lists stored as
            // values are not inspected. An empty Travellers dictionary passes, because All on no
            // items is true.
            if (flightSearchRequestData.Travellers.Keys.All(id => FlightStartSettingsStore.Instance.TravellersList.FirstOrDefault(t => t.Id.Equals(id)) != null))
            {
                return true;
            }
            
            ErrorMessage = "FlightSearchRequestData.IsValid() missed Traveller";
            SendErrorToWo(query.SearchRequestData);
            return false;
        }

        private static void SendErrorToWo(string json)
        {
            Logger.LogDiagnostic(ErrorMessage, "IsNotValid", "", json);
        }

        /// <summary>
        /// Static, so it is shared by all callers and holds the reason from the most recent failed
        /// IsValid call. A successful call does not clear it.
        /// </summary>
        public static string ErrorMessage { get; set; }
    }
}

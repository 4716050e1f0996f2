/*
 * Filter for AirportAndCityAdapter. On each pass it asks AirportStore for airports and cities that
 * match the typed text. It then either autofills a single new match through the adapter's callback
 * or serializes the matches to JSON for PublishResults to load into the adapter, and an empty
 * result clears the adapter's list.
 */
using Android.Widget;
using Java.Lang;
using Fenrolix.Helpers;
using Fenrolix.Services.DataStore;

namespace Fenrolix.Droid.Adapters
{
    public class AirportAndCityFilter : Filter
    {
        private readonly AirportAndCityAdapter _airportAdapter;
        public AirportAndCityFilter(AirportAndCityAdapter airportAdapter)
        {
            _airportAdapter = airportAdapter;
        }

        protected override FilterResults PerformFiltering(ICharSequence constraint)
        {
            var filterResults = new FilterResults();
            if (constraint == null)
            {
                return filterResults;
            }

            var model = AirportStore.FilterAirportsAndCitiesDependsAutofilled(constraint.ToString(), _airportAdapter.ClickedText);
            if (model.Count <= 0)
            {
                return filterResults;
            }
            // A lone match is autofilled only once, and not when its id is already in
            // SingleAirportId or its formatted text equals ClickedText. After autofill the result
            // stays empty, so the drop-down is cleared. PerformFiltering runs on the filter's
            // worker thread, so the callback runs there too.
            if (model.Count == 1 && _airportAdapter.EnableAutofillOnCodeMatch)
            {
                if (_airportAdapter.SingleAirportId != model[0].Id && _airportAdapter.ClickedText !=AirportStore.FormatAirportAndCity(model[0]))
                {
                    _airportAdapter.SingleAirportId = model[0].Id;
                    _airportAdapter.FilterResultSingleItem?.Invoke(model[0]);
                    return filterResults;
                }
            }
            if (model.Count > 1)
            {
                _airportAdapter.SingleAirportId = null;
            }
            filterResults.Values = FenrolixJsonConvert.SerializeObject(model);

            return filterResults;
        }

        protected override void PublishResults(ICharSequence constraint, FilterResults results)
        {
            if (results?.Values != null)
            {
                _airportAdapter.SetObjects((string)results.Values);
                _airportAdapter.NotifyDataSetChanged();
            }
            else
            {
                _airportAdapter.SetObjects(null);
                _airportAdapter.NotifyDataSetInvalidated();
            }
        }
    }
}

/*
 * Filter for AirportAdapter that matches airports through
 * AirportStore.FilterAirportsDependsAutofilled. It follows the same steps as AirportAndCityFilter,
 * except that autofilling a single match also needs at least three typed characters and compares
 * ClickedText with the FormatAirport text.
 */
using Android.Widget;
using Java.Lang;
using Fenrolix.Helpers;
using Fenrolix.Services.DataStore;

namespace Fenrolix.Droid.Adapters
{
    public class AirportFilter : Filter
    {
        private readonly AirportAdapter _airportAdapter;
        public AirportFilter(AirportAdapter airportAdapter)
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

            var model = AirportStore.FilterAirportsDependsAutofilled(constraint.ToString(), _airportAdapter.ClickedText);
            if (model.Count <= 0)
            {
                return filterResults;
            }
            // Example with autofill on: a two-character constraint with one match publishes a
            // one-item list, while a three-character one autofills it and returns an empty result,
            // unless that airport is already recorded or clicked.
            if (constraint.ToString().Length >= 3 && model.Count == 1 && _airportAdapter.EnableAutofillOnCodeMatch)
            {
                if (_airportAdapter.SingleAirportId!=model[0].Id && _airportAdapter.ClickedText != AirportStore.FormatAirport(model[0].Code,model[0].Name,model[0].StateCode,model[0].CountryCode))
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

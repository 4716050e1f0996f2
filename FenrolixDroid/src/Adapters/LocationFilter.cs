/*
 * Filter for LocationAdapter that matches cities by name through CityStore. With autofill on, a
 * lone match goes to the adapter's FilterResultSingleItem callback; otherwise the serialized list
 * is handed to the adapter.
 */
using Android.Widget;
using Java.Lang;
using Fenrolix.Helpers;
using Fenrolix.Services.DataStore;

namespace Fenrolix.Droid.Adapters
{
    public class LocationFilter : Filter
    {
        private readonly LocationAdapter _adapter;
        public LocationFilter(LocationAdapter adapter)
        {
            _adapter = adapter;
        }

        protected override FilterResults PerformFiltering(ICharSequence constraint)
        {
            var filterResults = new FilterResults();
            if (constraint == null)
            {
                return filterResults;
            }
            var cities =  CityStore.FilterCitiesByName(constraint.ToString(), 10);
            // A single match with autofill on leaves Values null, so PublishResults keeps the
            // adapter's old list and only notifies a change; each such pass invokes the callback
            // again.
            if ( cities.Count == 1 && _adapter.EnableAutofillOnSingleItem)
            {
                _adapter.FilterResultSingleItem?.Invoke(cities);
            }
            else
            {
                // Zero matches are serialized too, giving an empty JSON list.
                filterResults.Values = FenrolixJsonConvert.SerializeObject(cities);
            }
            return filterResults;
        }

        protected override void PublishResults(ICharSequence constraint, FilterResults results)
        {
            if (results?.Values != null)
            {
                _adapter.SetObjects(results.Values);
            }
            _adapter.NotifyDataSetChanged();
        }
    }
}

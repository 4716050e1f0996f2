/*
 * Supplies city suggestions to a list or autocomplete view. SetObjects replaces the backing list
 * with cities deserialized from a JSON string. GetView then renders each city as one formatted
 * text line, and the filter is a LocationFilter built around this adapter.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Text;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Models;
using Fenrolix.Helpers;
using Fenrolix.Services.DataStore;
using CityJava = Fenrolix.Droid.Models.CityJava;

namespace Fenrolix.Droid.Adapters
{
    public class LocationAdapter : BaseAdapter, IFilterable
    {
        private readonly Activity _activity;
        /// <summary>
        /// Starts empty and is replaced wholesale by SetObjects, never edited in place.
        /// </summary>
        private List<CityJava> _objects;

        public bool EnableAutofillOnSingleItem;
        public Action<List<Fenrolix.Models.LocationModels.City>> FilterResultSingleItem;

        public LocationAdapter(Activity activity)
        {
            _activity = activity;
            _objects = new List<CityJava>();
        }

        public override int Count => _objects.Count;
        /// <summary>
        /// A new LocationFilter is created on every access, so no filter state is kept between
        /// reads of this property.
        /// </summary>
        public Filter Filter => new LocationFilter(this);

        /// <summary>
        /// ElementAtOrDefault gives null for a position outside the list instead of throwing, and
        /// GetView relies on that.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => _objects.ElementAtOrDefault(position);
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.From(_activity).Inflate(Resource.Layout.item_new_trip_locations, parent, false);
            }

            // A position with no city returns the inflated or recycled row untouched, so a
            // recycled row can still show the previous city's text.
            if (!(GetItem(position) is CityJava city))
            {
                return convertView;
            }

            var tv = convertView.FindViewById<TextView>(Resource.Id.tv);
            ViewHelper.VisibilityVisible(tv);

            tv.Text = CityStore.FormatCity(city.CityName, city.StateCode, city.CountryCode);

            return convertView;
        }
        
        /// <summary>
        /// The value is cast to string and parsed as a JSON array of CityJava, e.g. the results of
        /// a filter pass. This method does not call NotifyDataSetChanged itself.
        /// </summary>
        public void SetObjects(Java.Lang.Object resultsValues)
        {
            _objects = FenrolixJsonConvert.DeserializeObject<List<CityJava>>((string)resultsValues);
        }
    }
}

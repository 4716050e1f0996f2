/*
 * Two list adapters fill the drop-down of a DelayAutoCompleteTextView with airport suggestions.
 * AirportAndCityAdapter shows airport-and-city entries, and AirportAdapter shows airports, putting
 * the code in bold when a match was found by code. Each adapter hands out a new filter
 * (AirportAndCityFilter or AirportFilter). The filter queries AirportStore, may autofill a single
 * match through FilterResultSingleItem, and passes the hits back to SetObjects as a JSON string.
 * The adapters' public fields keep state that the filters read and write between passes: the
 * clicked text, the autofill switch and the id of the last autofilled airport.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Models;
using Fenrolix.Helpers;
using Fenrolix.Models.LocationModels;
using Fenrolix.Services.DataStore;

namespace Fenrolix.Droid.Adapters
{
    public class AirportAndCityAdapter : BaseAdapter, IFilterable
    {
        private readonly Activity _activity;
        private readonly DelayAutoCompleteTextView _tv;

        /// <summary>
        /// Null after a filter pass that published nothing; Count and GetView treat null as an
        /// empty list.
        /// </summary>
        private List<AirportJava> _objects;
        /// <summary>
        /// Text of the entry the user picked; the filter passes it to the store and skips autofill
        /// when the single match formats to exactly this text.
        /// </summary>
        public string ClickedText;
        public bool EnableAutofillOnCodeMatch;
        public System.Action<Airport> FilterResultSingleItem;
        /// <summary>
        /// Id of the airport last sent to FilterResultSingleItem, so later passes with the same
        /// single match do not fire it again; the filter resets it to null whenever more than one
        /// match comes back.
        /// </summary>
        public int? SingleAirportId;

        public AirportAndCityAdapter(Activity activity, DelayAutoCompleteTextView tv)
        {
            _activity = activity;
            _objects = new List<AirportJava>();
            _tv = tv;
            // Two here against three in AirportAdapter, whose filter also needs at least three
            // typed characters before it autofills.
            _tv.Threshold = 2;
        }

        public override int Count => _objects?.Count() ?? 0;

        public override Java.Lang.Object GetItem(int position)
        {
            // ElementAtOrDefault gives null for a position outside the list, which GetView's type
            // test turns into an unchanged row.
            return _objects.ElementAtOrDefault(position);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public Filter Filter => new AirportAndCityFilter(this);

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.From(_activity).Inflate(Resource.Layout.item_place, parent, false);
            }
            if (_objects == null)
            {
                return convertView;
            }
            if (!(GetItem(position) is AirportJava item))
            {
                return convertView;
            }
            var tvName = convertView.FindViewById<TextView>(Resource.Id.item_text);
            ViewHelper.VisibilityVisible(tvName);
            // Round-trips the item through JSON to turn the AirportJava into an Airport, the type
            // FormatAirportAndCity takes.
            var airport = FenrolixJsonConvert.DeserializeObject<Airport>(FenrolixJsonConvert.SerializeObject(item));
            tvName.Text = AirportStore.FormatAirportAndCity(airport);

            return convertView;
        }

        public void SetObjects(string resultsValues)
        {
            // Stores a hash of the raw JSON on the text view, or 0 when there are no results,
            // before the list itself is replaced.
            _tv.ObjectsHash = resultsValues == null ? 0 : resultsValues.GetHashCode();
            if (resultsValues != null)
            {
                _objects = FenrolixJsonConvert.DeserializeObject<List<AirportJava>>(resultsValues);
            }
            else
            {
                _objects = null;
            }
        }
    }

    public class AirportAdapter : BaseAdapter, IFilterable
    {
        private readonly Activity _activity;
        private readonly DelayAutoCompleteTextView _tv;

        private List<AirportJava> _objects;
        public string ClickedText;
        public bool EnableAutofillOnCodeMatch;
        public System.Action<Airport> FilterResultSingleItem;
        public int? SingleAirportId;

        public AirportAdapter(Activity activity, DelayAutoCompleteTextView tv)
        {
            _activity = activity;
            _objects = new List<AirportJava>();
            _tv = tv;
            _tv.Threshold = 3;
        }

        public override int Count => _objects?.Count() ?? 0;

        public Filter Filter => new AirportFilter(this);

        public override Java.Lang.Object GetItem(int position)
        {
            return _objects?.ElementAtOrDefault(position);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.From(_activity).Inflate(Resource.Layout.item_place, parent, false);
            }
            if (_objects == null)
            {
                return convertView;
            }
            if (!(GetItem(position) is AirportJava item))
            {
                return convertView;
            }
            var tvName = convertView.FindViewById<TextView>(Resource.Id.item_text);
            ViewHelper.VisibilityVisible(tvName);
            var text = AirportStore.FormatAirport(item.Code, item.Name, item.StateCode, item.CountryCode);

            if (item.FoundByCode)
            {
                // Example: code ABC, name Alpha, state ST and country CC give ABC in bold followed
                // by (Alpha ST, CC); with no state code the part in brackets is (Alpha, CC).
                var nameAndState = !string.IsNullOrEmpty(item.StateCode)
                    ? $"{item.Name} {item.StateCode}, {item.CountryCode}"
                    : $"{item.Name}, {item.CountryCode}";
                var replaced = $"<strong>{item.Code}</strong> ({nameAndState})";
                // From Android N the overload with flags is used in legacy mode; older versions
                // only offer the single-argument FromHtml.
                var convertedText = Build.VERSION.SdkInt >= BuildVersionCodes.N
                    ? Html.FromHtml(replaced, FromHtmlOptions.ModeLegacy)
                    : Html.FromHtml(replaced);

                tvName.TextFormatted = convertedText;
            }
            else
            {
                // Matches not found by code show the plain FormatAirport text.
                tvName.Text = text;
            }

            return convertView;
        }

        public void SetObjects(string resultsValues)
        {
            _tv.ObjectsHash = resultsValues == null ? 0 : resultsValues.GetHashCode();
            if (resultsValues != null)
            {
                _objects = FenrolixJsonConvert.DeserializeObject<List<AirportJava>>(resultsValues);
            }
            else
            {
                _objects = null;
            }
        }
    }
}

/*
 * Spinner adapter over a string array that draws its own rows. GetView shows the item in a plain
 * spinner layout, and GetDropDownView picks each row's background from its position. Count,
 * GetItem and the dropdown styling read only the array passed to the three-argument array
 * constructor. The other constructors leave that array null, so Count reports zero for them.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Debug = System.Diagnostics.Debug;
using Object = Java.Lang.Object;

namespace Fenrolix.Droid.Adapters
{
    public class StringArrayAdapter : ArrayAdapter<string>
    {
        private readonly Context _context;
        private readonly string[] _objects;
        /// <summary>
        /// Zero or less means the default dropdown layout is used; set through
        /// SetDropDownViewResourceId.
        /// </summary>
        private int _dropDownViewResourceId;

        public StringArrayAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public StringArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { }
        public StringArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId) { }
        public StringArrayAdapter(Context context, int textViewResourceId, string[] objects) : base(context, textViewResourceId, objects.ToList())
        {
            _context = context;
            _objects = objects;
        }
        public StringArrayAdapter(Context context, int resource, int textViewResourceId, string[] objects) : base(context, resource, textViewResourceId, objects) { }
        public StringArrayAdapter(Context context, int textViewResourceId, System.Collections.Generic.IList<string> objects) : base(context, textViewResourceId, objects) { }
        public StringArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.Generic.IList<string> objects) : base(context, resource, textViewResourceId, objects)
        {
        }

        public override int Count => _objects?.Length ?? 0;

        /// <summary>
        /// Returns null for a position outside the array instead of throwing.
        /// </summary>
        public string GetItem(int position) => _objects.ElementAtOrDefault(position);
        public override long GetItemId(int position) => position;

        /// <summary>
        /// The cast requires the root of the recycled or inflated view to be a RelativeLayout
        /// containing a textView child.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView - view to reuse
            var view = (RelativeLayout)(convertView ?? LayoutInflater.From(_context).Inflate(Resource.Layout.item_string_spinner,parent,false));

            var tv = view.FindViewById<TextView>(Resource.Id.textView);
            tv.Text = GetItem(position);

            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            if (convertView == null)
            {
                view = LayoutInflater.From(_context)
                    .Inflate(_dropDownViewResourceId > 0 ? _dropDownViewResourceId : Resource.Layout.item_string_spinner_dropdown , parent, false);
            }

            // The dropdown layout's root must itself be a TextView, since the whole view is cast
            // to one.
            var textView = (TextView)view;
            var label = GetItem(position);

            // A position without a label returns the view unchanged, so a recycled row keeps its
            // previous text and background.
            if (label == null)
            {
                return textView;
            }

            // With three items, positions 0 and 1 get the bottom border and position 2 the glow
            // line. With one item, position 0 is both first and last, and the later last check
            // wins, giving the glow line.
            var first = position == 0;
            var last = _objects.Length - 1 == position;
            var middle = !first && !last;

            var resource = Resource.Drawable.spinner_item_white;

            if (first || middle)
            {
                resource = Resource.Drawable.spinner_item_bottom_border;
            }

            if (last)
            {
                resource = Resource.Drawable.spinner_item_glow_line;
            }

            textView.SetBackgroundResource(resource);
            textView.Text = label;

            return textView;
        }

        /// <summary>
        /// Exact, case-sensitive match against the array, not against the base adapter's list.
        /// </summary>
        public bool Contains(string value)
        {
            return System.Array.IndexOf(_objects, value) > -1;
        }

        /// <summary>
        /// Removes each array string from the base ArrayAdapter's own list; the array itself is
        /// left as is.
        /// </summary>
        public void RemoveAll()
        {
            foreach (var s in _objects)
            {
                Remove(s);
            }
        }

        public void SetDropDownViewResourceId(int id)
        {
            _dropDownViewResourceId = id;
        }
    }
}

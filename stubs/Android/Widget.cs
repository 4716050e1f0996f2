// Stand-in for Android.Widget (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. The widgets, layouts, adapters, filters and toasts the app's code uses, with only the members it uses.
// Text, check and selection changes raise their events; spinners and auto-complete fields build their item views
// from their adapters; filtering runs off the UI thread and publishes on it; toasts appear on the device's list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum ToastLength { Short = 0 }

    public enum LayoutRules { AlignParentLeft = 9, AlignParentTop = 10, CenterHorizontal = 14 }

    public class TextView : View
    {
        private string _text = "";
        private IInputFilter[] _filters = new IInputFilter[0];

        public TextView(Context context) : base(context) { }

        /// <summary>Takes android:text and android:hint from the layout XML.</summary>
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (!(attrs is XmlAttributes xml)) return;
            _text = xml["text"] ?? "";
            Hint = xml["hint"];
        }

        protected TextView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>Setting passes the text through the input filters, then raises TextChanged.</summary>
        public virtual string Text
        {
            get => _text;
            set
            {
                _text = Filtered(value ?? "");
                TextChanged?.Invoke(this, new TextChangedEventArgs());
                OnTextSet();
            }
        }

        public virtual ICharSequence TextFormatted
        {
            get => new Java.Lang.String(Text);
            set => Text = value?.ToString();
        }

        public virtual string Hint { get; set; }

        /// <summary>
        /// These color, size and typeface setters ignore their arguments, so nothing records them;
        /// Android applies them to the drawn text.
        /// </summary>
        public virtual void SetTextColor(Color color) { }
        public virtual void SetTextSize(ComplexUnitType unit, float size) { }
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) { }
        public virtual void SetFilters(IInputFilter[] filters) => _filters = filters ?? new IInputFilter[0];

        /// <summary>Runs after the text changed and its listeners ran.</summary>
        internal virtual void OnTextSet() { }

        private string Filtered(string text)
        {
            foreach (var filter in _filters)
            {
                var replaced = filter.FilterFormatted(new Java.Lang.String(text), 0, text.Length, new SpannedString(""), 0, 0);
                if (replaced != null) text = replaced.ToString();
            }
            return text;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
        protected EditText(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { Focusable = true; }
    }

    public class AutoCompleteTextView : EditText
    {
        private IListAdapter _adapter;
        private Filter _filter;
        private bool _blockFiltering;
        private readonly List<View> _dropDown = new List<View>();

        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AutoCompleteTextView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        /// <summary>The adapter of the drop-down; its filter is taken once, when it is set.</summary>
        public virtual IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter is BaseAdapter old) old.Changed -= OnDataChanged;
                _adapter = value;
                _filter = (value as IFilterable)?.Filter;
                if (value is BaseAdapter adapter) adapter.Changed += OnDataChanged;
                if (IsPopupShowing) BuildDropDown();
            }
        }

        public virtual int Threshold { get; set; } = 2;
        public bool IsPopupShowing { get; private set; }
        /// <summary>The item views of the showing drop-down.</summary>
        internal IReadOnlyList<View> DropDownViews => _dropDown;

        private bool EnoughToFilter => Text.Length >= Threshold;

        /// <summary>Hands the text to the adapter's filter; the results come back through OnFilterComplete.</summary>
        protected virtual void PerformFiltering(ICharSequence text, int keyCode) => _filter?.InvokeFilter(text, OnFilterComplete);

        /// <summary>Shows the drop-down when there are results and the text is long enough, else closes it.</summary>
        public virtual void OnFilterComplete(int count) => UpdateDropDown(count);

        public void ShowDropDown()
        {
            IsPopupShowing = true;
            BuildDropDown();
        }

        public void DismissDropDown()
        {
            IsPopupShowing = false;
            _dropDown.Clear();
        }

        /// <summary>The user picks item n of the drop-down (nothing happens without such an item): its text replaces the field's (without filtering), ItemClick is raised and the drop-down closes.</summary>
        public void PerformCompletion(int position)
        {
            var item = _adapter?.GetItem(position);
            if (item == null) return;
            _blockFiltering = true;
            try
            {
                Text = item.ToString();
            }
            finally
            {
                _blockFiltering = false;
            }
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(position));
            DismissDropDown();
        }

        internal override void OnTextSet()
        {
            if (_blockFiltering) return;
            if (EnoughToFilter)
            {
                if (_filter != null) PerformFiltering(new Java.Lang.String(Text), 0);
            }
            else
            {
                DismissDropDown();
            }
        }

        private void OnDataChanged() => UiPost(() => UpdateDropDown((_adapter as BaseAdapter)?.Count ?? 0));

        private void UpdateDropDown(int count)
        {
            if (count > 0 && EnoughToFilter) ShowDropDown();
            else DismissDropDown();
        }

        private void BuildDropDown()
        {
            _dropDown.Clear();
            // Only a BaseAdapter fills the drop-down, and any other IListAdapter leaves it empty;
            // Android takes items from any list adapter.
            if (!(_adapter is BaseAdapter adapter)) return;
            for (var i = 0; i < adapter.Count; i++) _dropDown.Add(adapter.GetView(i, null, null));
        }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public abstract class CompoundButton : Button
    {
        private bool _checked;

        /// <summary>Takes android:checked from the layout XML.</summary>
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _checked = (attrs as XmlAttributes)?.Bool("checked") ?? false;
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>A change raises CheckedChange.</summary>
        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        /// <summary>A click toggles the check, then calls the click handlers.</summary>
        public override bool PerformClick()
        {
            if (!Enabled) return false;
            Checked = !Checked;
            base.PerformClick();
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>What the view shows: a resource name, a drawable or a loaded URL (for the screen dump).</summary>
        internal string Source { get; set; }

        public virtual void SetImageResource(int resId) => Source = resId == 0 ? null : Device.ResourceName("drawable", resId) ?? Device.ResourceName("mipmap", resId) ?? Device.ResourceName(resId) ?? "#" + resId.ToString("x");
        public virtual void SetImageDrawable(Drawable drawable) => Source = drawable?.ToString();
        public virtual void SetImageBitmap(Bitmap bm) => Source = bm == null ? null : "bitmap";
        /// <summary>
        /// Ignores the color; Android tints the image with it.
        /// </summary>
        public void SetColorFilter(Color color) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        internal override ViewGroup.LayoutParams CheckLayoutParams(ViewGroup.LayoutParams p) => p as LayoutParams ?? new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            internal LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Never scrolls and always reports false; Android scrolls to the top or bottom and returns
        /// whether it handled the move.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => false;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        /// <summary>Takes android:orientation from the layout XML.</summary>
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if ((attrs as XmlAttributes)?["orientation"] == "vertical") Orientation = Orientation.Vertical;
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        protected LinearLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Orientation Orientation { get; set; }

        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => Orientation == Orientation.Vertical
            ? new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            : new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        internal override ViewGroup.LayoutParams CheckLayoutParams(ViewGroup.LayoutParams p) => p as LayoutParams ?? new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            internal LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override ViewGroup.LayoutParams CheckLayoutParams(ViewGroup.LayoutParams p) => p as LayoutParams ?? new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            private readonly HashSet<LayoutRules> _rules = new HashSet<LayoutRules>();

            public LayoutParams(int width, int height) : base(width, height) { }
            internal LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

            public void AddRule(LayoutRules verb) => _rules.Add(verb);
        }
    }

    public interface IAdapter : IJavaObject
    {
        Java.Lang.Object GetItem(int position);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    /// <summary>A view showing an adapter's items; the selection is reported (ItemSelected) on the UI thread after it changes, as a layout pass does.</summary>
    public abstract class AdapterView : ViewGroup
    {
        private BaseAdapter _adapter;
        private int _selected = -1;
        private int _reported = -1;
        private bool _layoutPosted;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public virtual Java.Lang.Object SelectedItem => _selected < 0 ? null : _adapter?.GetItem(_selected);
        public int SelectedItemPosition => _selected;

        /// <summary>Selects the item (a position outside the items selects none).</summary>
        public virtual void SetSelection(int position)
        {
            _selected = position >= 0 && position < Count ? position : -1;
            PostLayout();
        }

        /// <summary>The user clicks item n: ItemClick is raised.</summary>
        public virtual bool PerformItemClick(int position)
        {
            var click = ItemClick;
            if (click == null) return false;
            click(this, new ItemClickEventArgs(position));
            return true;
        }

        private int Count => _adapter?.Count ?? 0;

        /// <summary>A new adapter: the first item is selected and reported again even if the position is the same.</summary>
        internal void SetAdapterCore(IAdapter adapter)
        {
            if (_adapter != null) _adapter.Changed -= OnDataChanged;
            // An adapter that is not a BaseAdapter counts as having no items, so nothing is
            // selected or shown; Android's spinner reads any spinner adapter.
            _adapter = adapter as BaseAdapter;
            if (_adapter != null) _adapter.Changed += OnDataChanged;
            _reported = -1;
            _selected = Count > 0 ? 0 : -1;
            PostLayout();
        }

        private void OnDataChanged()
        {
            if (_selected >= Count) _selected = Count - 1;
            if (_selected < 0 && Count > 0) _selected = 0;
            PostLayout();
        }

        private void PostLayout()
        {
            if (_layoutPosted) return;
            _layoutPosted = true;
            UiPost(Layout);
        }

        /// <summary>Shows the selected item's view (GetView) as the only child and reports a changed selection.</summary>
        private void Layout()
        {
            _layoutPosted = false;
            RemoveAllViews();
            if (_selected >= 0 && _adapter != null)
            {
                var view = _adapter.GetView(_selected, null, this);
                if (view != null) AddView(view);
            }
            if (_selected == _reported) return;
            _reported = _selected;
            if (_selected >= 0) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(_selected));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    public class Spinner : AdapterView
    {
        private ISpinnerAdapter _adapter;

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual ISpinnerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                SetAdapterCore(value);
            }
        }

        /// <summary>The user picks item n from the drop-down: it becomes the selection.</summary>
        public override bool PerformItemClick(int position)
        {
            SetSelection(position);
            base.PerformItemClick(position);
            return true;
        }
    }

    /// <summary>A date field: UpdateDate (the user turning the wheels) keeps the date within MinDate..MaxDate and tells the listener.</summary>
    public class DatePicker : FrameLayout
    {
        private IOnDateChangedListener _listener;

        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Both bounds start at 0, which UpdateDate takes as no bound; Android's picker starts with
        /// fixed default bounds and treats any value, 0 included, as a date.
        /// </summary>
        public virtual long MinDate { get; set; }
        public virtual long MaxDate { get; set; }
        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }

        public virtual void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            Year = year;
            Month = monthOfYear;
            DayOfMonth = dayOfMonth;
            _listener = onDateChangedListener;
        }

        /// <summary>Sets the date (month from 0), moved into MinDate..MaxDate (milliseconds since 1970; 0 for no bound); a change is reported to the listener.</summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            var date = new DateTime(year, month + 1, dayOfMonth);
            if (MinDate != 0 && date < Day(MinDate)) date = Day(MinDate);
            if (MaxDate != 0 && date > Day(MaxDate)) date = Day(MaxDate);
            if (date.Year == Year && date.Month - 1 == Month && date.Day == DayOfMonth) return;
            Init(date.Year, date.Month - 1, date.Day, _listener);
            _listener?.OnDateChanged(this, Year, Month, DayOfMonth);
        }

        private static DateTime Day(long millis) => DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime.Date;

        public interface IOnDateChangedListener : IJavaObject
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }

    /// <summary>A short message; shown, it goes on the device's toast list.</summary>
    public class Toast : Java.Lang.Object
    {
        private Toast(string text) { Text = text; }

        internal string Text { get; }

        /// <summary>
        /// The context and duration are ignored and nothing is drawn; Show here only adds the text
        /// to the device's list, where Android shows it on screen for the given length.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public virtual void Show()
        {
            lock (Device.Toasts) Device.Toasts.Add(Text);
        }
    }

    public interface IFilterable : IJavaObject
    {
        Filter Filter { get; }
    }

    /// <summary>Filters off the UI thread and publishes on it; only the latest request's results are published.</summary>
    public abstract class Filter : Java.Lang.Object
    {
        private int _request;

        protected abstract FilterResults PerformFiltering(ICharSequence constraint);
        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        /// <summary>Filters for the constraint; then, on the UI thread, publishes and tells the listener the results' count (-1 for none).</summary>
        internal void InvokeFilter(ICharSequence constraint, Action<int> onComplete)
        {
            var request = Interlocked.Increment(ref _request);
            Task.Run(() =>
            {
                FilterResults results = null;
                try
                {
                    results = PerformFiltering(constraint);
                }
                catch (System.Exception e)
                {
                    // The results stay null, so PublishResults gets null and the listener gets -1;
                    // Android's Filter logs the exception and publishes empty results with a count
                    // of 0.
                    lock (Device.Errors) Device.Errors.Add(e);
                }
                View.UiPost(() =>
                {
                    if (request != Volatile.Read(ref _request)) return;
                    PublishResults(constraint, results);
                    onComplete?.Invoke(results?.Count ?? -1);
                });
            });
        }

        public class FilterResults : Java.Lang.Object
        {
            public Java.Lang.Object Values { get; set; }
            public int Count { get; set; }
        }
    }

    /// <summary>An adapter; NotifyDataSetChanged/Invalidated tell the views showing it.</summary>
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
        public virtual void NotifyDataSetInvalidated() => Changed?.Invoke();
    }

    public class ArrayAdapter<T> : BaseAdapter
    {
        private readonly List<T> _objects;

        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, 0, new List<T>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, new List<T>()) { }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, 0, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects) : this(context, resource, textViewResourceId, (IList<T>)objects) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : this(context, textViewResourceId, 0, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) { _objects = new List<T>(objects); }
        protected ArrayAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _objects = new List<T>(); }

        public override int Count => _objects.Count;

        /// <summary>The item, as a Java object (other values as their string).</summary>
        public override Java.Lang.Object GetItem(int position)
        {
            // Out-of-range positions give null here; Android's ArrayAdapter throws for them.
            if (position < 0 || position >= _objects.Count) return null;
            object item = _objects[position];
            return item as Java.Lang.Object ?? (item == null ? null : new Java.Lang.String(item.ToString()));
        }

        public override long GetItemId(int position) => position;
        /// <summary>
        /// Returns the view it was given (null when none), so spinners show no child and drop-down
        /// entries are null; Android inflates the resource and puts the item's text in it.
        /// SetDropDownViewResource likewise keeps nothing.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => convertView;
        public virtual void SetDropDownViewResource(int resource) { }
        public int GetPosition(T item) => _objects.IndexOf(item);

        public void Remove(T item)
        {
            _objects.Remove(item);
            NotifyDataSetChanged();
        }
    }
}

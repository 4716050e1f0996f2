// Stand-in for Android.Widget (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. The widgets, layouts, adapters, filters and toasts the app's code uses, with only the members it uses.
using System;
using System.Collections.Generic;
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
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TextView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public virtual string Text { get; set; }
        public virtual ICharSequence TextFormatted { get; set; }
        public virtual string Hint { get; set; }

        public virtual void SetTextColor(Color color) { }
        public virtual void SetTextSize(ComplexUnitType unit, float size) { }
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) { }
        public virtual void SetFilters(IInputFilter[] filters) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected EditText(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AutoCompleteTextView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public virtual IListAdapter Adapter { get; set; }
        public virtual int Threshold { get; set; }
        public bool IsPopupShowing { get; }

        protected virtual void PerformFiltering(ICharSequence text, int keyCode) { }
        public virtual void OnFilterComplete(int count) { }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public abstract class CompoundButton : Button
    {
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked { get; set; }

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

        public virtual void SetImageResource(int resId) { }
        public virtual void SetImageDrawable(Drawable drawable) { }
        public virtual void SetImageBitmap(Bitmap bm) { }
        public void SetColorFilter(Color color) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool FullScroll(FocusSearchDirection direction) => false;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected LinearLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public void AddRule(LayoutRules verb) { }
        }
    }

    public interface IAdapter : IJavaObject
    {
        Java.Lang.Object GetItem(int position);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public virtual Java.Lang.Object SelectedItem => null;

        public virtual void SetSelection(int position) { }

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
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual ISpinnerAdapter Adapter { get; set; }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual long MinDate { get; set; }
        public virtual long MaxDate { get; set; }

        public virtual void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener) { }

        public interface IOnDateChangedListener : IJavaObject
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }

    public class Toast : Java.Lang.Object
    {
        private Toast() { }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast();

        public virtual void Show() { }
    }

    public interface IFilterable : IJavaObject
    {
        Filter Filter { get; }
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(ICharSequence constraint);
        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        public class FilterResults : Java.Lang.Object
        {
            public Java.Lang.Object Values { get; set; }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual void NotifyDataSetChanged() { }
        public virtual void NotifyDataSetInvalidated() { }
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

        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => convertView;
        public virtual void SetDropDownViewResource(int resource) { }
        public int GetPosition(T item) => _objects.IndexOf(item);
        public void Remove(T item) => _objects.Remove(item);
    }
}

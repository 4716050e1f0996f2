/*
 * A compound view that shows an integer between a minimum and a maximum, with increment and
 * decrement buttons, a label and an optional indicator line. The two-argument constructor, used
 * when inflating from XML, reads the styled attributes, clamps the start value, inflates the
 * layout and wires the buttons; the other constructors only call the base. Button clicks and the
 * public Increment and Decrement methods all go through ChangeValueBy, which calls SetValue and
 * raises ValueChanged and ValueChangedNew only when the value really changed. SetValue rejects
 * out-of-range values through LimitExceded instead of clamping them.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrolix.Droid.Controls.NumberPicker.Enums;

namespace Fenrolix.Droid.Controls.NumberPicker
{
    public class SafeNumberPicker : LinearLayout
    {
        public SafeNumberPicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SafeNumberPicker(Context context) : base(context)
        {
        }

        public SafeNumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var a = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.SafeNumberPicker, 0, 0);
            _minValue = a.GetInteger(Resource.Styleable.SafeNumberPicker_internalMin, DefaultMin);
            _maxValue = a.GetInteger(Resource.Styleable.SafeNumberPicker_internalMax, DefaultMax);
            _currentValue = a.GetInteger(Resource.Styleable.SafeNumberPicker_internalValue, DefaultValue);
            _label = a.GetString(Resource.Styleable.SafeNumberPicker_internalLabel);
            _unit = a.GetInteger(Resource.Styleable.SafeNumberPicker_internalUnit, DefaultUnit);
            var layout = a.GetResourceId(Resource.Styleable.SafeNumberPicker_internalLayout, DefaultLayout);
            a.Recycle();
            // Clamps the start value into the range: with min 0 and max 5, a value of 9 becomes 5
            // and a value of -2 becomes 0.
            _currentValue = _currentValue > _maxValue ? _maxValue : _currentValue;
            _currentValue = _currentValue < _minValue ? _minValue : _currentValue;
            var inflater = LayoutInflater.From(context);
            // attachToRoot true makes the layout's views children of this LinearLayout, so the
            // FindViewById calls below can find them.
            inflater.Inflate(layout, this, true);
            _decrementButton = FindViewById<Button>(Resource.Id.decrement);
            _incrementButton = FindViewById<Button>(Resource.Id.increment);
            _displayTextView = FindViewById<TextView>(Resource.Id.value);
            _labelTextView = FindViewById<TextView>(Resource.Id.label);
            _tvIndicator = FindViewById<TextView>(Resource.Id.itemindicator);
            _incrementButton.Click += IncrementButtonOnClick;
            _decrementButton.Click += DecrementButtonOnClick;
            UpdateDisplayView();
            UpdateLabelView();
            // The default handlers only log at verbose level; assigning these fields replaces
            // them.
            LimitExceded = OnLimitExcededDefault;
            ValueChanged = OnValueChangedDefault;
        }

        private void OnValueChangedDefault(int value, ActionEnum action)
        {
            var message = $"SafeNumberPicker is {(action == ActionEnum.Increment ? "incremented" : "decremented")} to {value}";
            Log.Verbose(GetType().Name, message);
        }

        private void OnLimitExcededDefault(int limit, int value)
        {
            var message = $"SafeNumberPicker cannot set to {limit} because the limit is {value}.";
            Log.Verbose(GetType().Name, message);
        }

        public SafeNumberPicker(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public SafeNumberPicker(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context,
            attrs, defStyleAttr, defStyleRes)
        {
        }

        private bool _incrementEnabled = true;
        private bool _decrementEnabled = true;

        private void DecrementButtonOnClick(object sender, EventArgs eventArgs)
        {
            // Checks the flag set by SetDecrementEnabled in addition to the button's own Enabled
            // state.
            if (!_decrementEnabled)
            {
                return;
            }
            DecrementValue();
        }

        public void SetIncrementEnabled(bool val)
        {
            _incrementEnabled = val;
            // On a view whose buttons were never looked up, only the flag is stored.
            if (_incrementButton == null)
            {
                return;
            }
            _incrementButton.Enabled = _incrementEnabled;
            _incrementButton.SetTextColor(_incrementEnabled ? Color.ParseColor("#2400d8") : Color.ParseColor("#666666"));
        }

        private void IncrementButtonOnClick(object sender, EventArgs eventArgs)
        {
            if (!_incrementEnabled)
            {
                return;
            }
            IncrementValue();
        }

        public void SetDecrementEnabled(bool val)
        {
            _decrementEnabled = val;
            if (_decrementButton == null)
            {
                return;
            }
            _decrementButton.Enabled = _decrementEnabled;
            // Turns grey when disabled or when the value is at or below the minimum, but only as
            // of this call, since value changes do not recolor the button.
            _decrementButton.SetTextColor(_decrementEnabled && (_currentValue>_minValue)  ? Color.ParseColor("#2400d8") : Color.ParseColor("#666666"));
        }

        private void UpdateDisplayView()
        {
            _displayTextView.Text = _currentValue.ToString();
        }

        private void UpdateLabelView()
        {
            _labelTextView.Text = _label;
        }

        /// <summary>
        /// SetMin and SetMax do not re-clamp or redisplay the current value; the new bounds only
        /// apply to later SetValue calls.
        /// </summary>
        public void SetMin(int value)
        {
            _minValue = value;
        }

        public void SetMax(int value)
        {
            _maxValue = value;
        }

        public void SetUnit(int unit)
        {
            _unit = unit;
        }

        /// <summary>
        /// The indicator text is only redrawn by the next SetValue.
        /// </summary>
        public void SetIndicator(string indicator)
        {
            _indicator = indicator;
        }

        public int GetUnit()
        {
            return _unit;
        }

        public int GetMin()
        {
            return _minValue;
        }

        public int GetMax()
        {
            return _maxValue;
        }

        /// <summary>
        /// The object stored here is passed with every ValueChangedNew event, and GetObject returns
        /// it.
        /// </summary>
        public void SetId(NumberPickerObject value)
        {
            _id = value;
        }

        public NumberPickerObject GetObject()
        {
            return _id;
        }

        public void SetValue(int value)
        {
            // Out-of-range values are not clamped: LimitExceded gets the nearest bound and the
            // rejected value, and the current value stays as it was. With max 5, SetValue(7) calls
            // LimitExceded(5, 7).
            if (value < _minValue || value > _maxValue)
            {
                LimitExceded?.Invoke(value < _minValue ? _minValue : _maxValue, value);
                return;
            }
            _currentValue = value;
            UpdateDisplayView();
            UpdateIndicator();
        }

        private void UpdateIndicator()
        {
            if (_tvIndicator == null || string.IsNullOrEmpty(_indicator))
            {
                return;
            }
            // Repeats the indicator once per unit of the value, so a star with value 3 shows three
            // stars; the value must not be negative, since Enumerable.Repeat throws on a negative
            // count.
            _tvIndicator.Text = string.Concat(Enumerable.Repeat(_indicator, _currentValue));
        }

        public void SetLabel(string label)
        {
            _label = label;
            UpdateLabelView();
        }

        public int GetValue()
        {
            return _currentValue;
        }

        public void IncrementValue()
        {
            ChangeValueBy(_unit);
        }

        public void IncrementValue(int unit)
        {
            ChangeValueBy(unit);
        }

        public void DecrementValue()
        {
            ChangeValueBy(-_unit);
        }

        public void DecrementValue(int unit)
        {
            ChangeValueBy(-unit);
        }

        /// <summary>
        /// Example: with value 4, max 5 and unit 2, SetValue(6) is rejected, the value stays 4 and
        /// neither change event fires. The direction given to listeners follows the sign of unit,
        /// so DecrementValue with a negative unit reports Increment.
        /// </summary>
        private void ChangeValueBy(int unit)
        {
            var old = GetValue();
            SetValue(_currentValue + unit);
            if (old == GetValue())
            {
                return;
            }
            ValueChanged?.Invoke(GetValue(), unit > 0 ? ActionEnum.Increment : ActionEnum.Decrement);
            ValueChangedNew?.Invoke(GetValue(), _id, unit > 0 ? ActionEnum.Increment : ActionEnum.Decrement);
        }

        #region Constants

        private const int DefaultMin = 0;

        private const int DefaultMax = 99999999;

        private const int DefaultValue = 1;

        private const int DefaultUnit = 1;

        private const int DefaultLayout = Resource.Layout.view_safenumberpicker;

        #endregion

        #region Variables

        private int _currentValue;

        /// <summary>
        /// Called with the nearest bound and the rejected value.
        /// </summary>
        public Action<int, int> LimitExceded;

        public Action<int, ActionEnum> ValueChanged;

        /// <summary>
        /// Like ValueChanged, but also carries the object set through SetId.
        /// </summary>
        public Action<int, NumberPickerObject, ActionEnum> ValueChangedNew;

        private readonly TextView _displayTextView;

        private int _maxValue;

        private int _minValue;

        /// <summary>
        /// Step used by the parameterless IncrementValue and DecrementValue; a step of zero makes
        /// those calls change nothing and raise no events.
        /// </summary>
        private int _unit;

        private readonly TextView _labelTextView;

        private string _label;

        private NumberPickerObject _id;

        private readonly Button _decrementButton;

        private readonly Button _incrementButton;

        private string _indicator;
        private readonly TextView _tvIndicator;

        #endregion
    }
}

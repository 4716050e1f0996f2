using System;
using Android.App;
using Android.Content;

namespace Fenrolix.Droid.Controls
{
    /// <summary>
    /// The date picker dialog the forms open where the inline picker is not used (Android 5.0).
    /// The month is zero-based, as DatePicker expects.
    /// </summary>
    public class FenrolixDatePickerDialog : DatePickerDialog
    {
        public FenrolixDatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context, callBack, year, monthOfYear, dayOfMonth)
        {
        }
    }
}

using Android.Content;
using Android.Widget;
using Fenrolix.Droid.Enums;

namespace Fenrolix.Droid.Controls
{
    /// <summary>
    /// A date picker that knows which date field of the form it edits, so one date-changed
    /// listener can serve every field.
    /// </summary>
    public class FenrolixDatePicker : DatePicker
    {
        public FenrolixDatePicker(Context context) : base(context)
        {
        }

        public DateMode DateMode { get; set; }
    }
}

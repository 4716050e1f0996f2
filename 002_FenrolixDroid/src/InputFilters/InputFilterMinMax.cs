using Android.Text;
using Android.Util;
using Java.Lang;

namespace Fenrolix.Droid.InputFilters
{
    /// <summary>
    /// Input validation method for text field in range values
    /// </summary>
    public class InputFilterMinMax : Java.Lang.Object, IInputFilter
    {
        private readonly int _max;
        private readonly int _min;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="min">Min value of range</param>
        /// <param name="max">Max value of range</param>
        public InputFilterMinMax(int min, int max)
        {
            _min = min;
            _max = max;
        }

        public InputFilterMinMax(string min, string max)
        {
            _min = Integer.ParseInt(min);
            _max = Integer.ParseInt(max);
        }

        /// <summary>
        /// Returns null to accept the typed text as is, or an empty string to reject it.
        /// </summary>
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            try
            {
                // Rejects a number below the minimum only when it is typed at the very start of
                // the field.
                if (Integer.ParseInt(source.ToString()) < _min && dstart.Equals(0))
                {
                    return new String(string.Empty);
                }
                // Appends the new text to the current field text, so an edit in the middle is
                // checked as if typed at the end; for example min 1, max 12, field "1", typed "5"
                // checks 15 and is rejected.
                var input = Integer.ParseInt(dest + source.ToString());
                if (IsInRange(_min, _max, input))
                {
                    return null;
                }
            }
            catch (NumberFormatException nfe) { Log.Error("Fenrolix", "InputFilterMinMax " + nfe.Message); }
            // Text that does not parse as an integer, such as "-" or an empty deletion, is
            // rejected here.
            return new String(string.Empty);
        }

        private static bool IsInRange(int a, int b, int c)
        {
            // Bounds are inclusive and may be passed in either order.
            return b > a ? c >= a && c <= b : c >= b && c <= a;
        }
    }
}

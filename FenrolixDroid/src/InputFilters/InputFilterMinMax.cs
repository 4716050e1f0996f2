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
                // the field and no digits after it can bring it into range.
                var typed = Integer.ParseInt(source.ToString());
                if (typed < _min && dstart.Equals(0) && !CanStillReachRange(typed))
                {
                    return new String(string.Empty);
                }
                // The field's text as the edit leaves it: the typed text in place of dstart to
                // dend; for example min 1, max 12, field "2", "1" typed before it checks 12. A
                // number still short of the minimum passes while more digits can reach it.
                var input = Integer.ParseInt(dest.ToString().Remove(dstart, dend - dstart).Insert(dstart, source.ToString()));
                if (IsInRange(_min, _max, input) || CanStillReachRange(input))
                {
                    return null;
                }
            }
            catch (NumberFormatException nfe) { Log.Error("Fenrolix", "InputFilterMinMax " + nfe.Message); }
            // Text that does not parse as an integer, such as "-" or an empty deletion, is
            // rejected here.
            return new String(string.Empty);
        }

        private bool CanStillReachRange(int value)
        {
            // Each digit typed after it makes it ten times larger or more; for example min 10,
            // max 99 takes "1" as the start of 10 to 19, while "0" starts nothing.
            for (long low = value, high = value; value > 0 && low <= _max; low *= 10, high = high * 10 + 9)
            {
                if (high >= _min)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsInRange(int a, int b, int c)
        {
            // Bounds are inclusive and may be passed in either order.
            return b > a ? c >= a && c <= b : c >= b && c <= a;
        }
    }
}

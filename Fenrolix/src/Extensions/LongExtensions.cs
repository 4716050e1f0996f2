/*
 * Formats a long with invariant culture, so the current culture never changes the output.
 */
using System.Globalization;

namespace Fenrolix.Extensions
{
    public static class LongExtensions
    {
        public static string ToStringInvariant(this long source)
        {
            return source.ToString(CultureInfo.InvariantCulture);
        }
    }
}

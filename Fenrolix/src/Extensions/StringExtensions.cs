/*
 * String helpers for HTML encoding, quoting SQL literals, null-aware case-insensitive comparison
 * and capitalizing a first letter.
 */
using System.Net;

namespace Fenrolix.Extensions
{
    public static class StringExtensions
    {
        public static string Escape(this string source) => WebUtility.HtmlEncode(source);

        /// <summary>
        /// Doubles straight apostrophes and turns right single quotes into two straight ones, so
        /// O’Brien becomes O''Brien.
        /// </summary>
        public static string ReplaceQuoteForSql(this string source) => source.Replace("'", "''").Replace("’", "''");

        public static bool EqualsCaseInsensitive(this string source, string compare)
        {
            if (source == null)
            {
                // Two nulls count as equal; one null against a string does not.
                return compare == null;
            }
            if (compare == null)
            {
                return false;
            }
            return source.ToLower().Equals(compare.ToLower());
        }

        /// <summary>
        /// Not an extension method. "a" gives "A", but an empty string throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string UpperFirst(string text)
        {
            return char.ToUpper(text[0]) + (text.Length > 1 ? text.Substring(1) : string.Empty);
        }
    }
}

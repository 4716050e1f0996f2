using System;
using System.Globalization;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// Conversions between dates and Unix timestamps; a date of unspecified kind is taken as local
    /// time.
    /// </summary>
    public static class DateTimeHelper
    {
        public static long DateToTimestampSeconds(DateTime date)
        {
            return new DateTimeOffset(date.ToUniversalTime()).ToUnixTimeSeconds();
        }

        /// <summary>
        /// Milliseconds of the start of the date's day, as the Android date picker takes its
        /// minimum.
        /// </summary>
        public static long DateToTimestampMillisForAndroidDatePickerDialog(this DateTime date)
        {
            return new DateTimeOffset(date.Date.ToUniversalTime()).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Milliseconds of the last moment of the date's day, so the whole day stays selectable as
        /// a maximum.
        /// </summary>
        public static long DateToTimestampMillisForAndroidDatePickerDialogMaxDate(this DateTime date)
        {
            return DateToTimestampMillisForAndroidDatePickerDialog(date.Date.AddDays(1)) - 1;
        }

        public static bool DateInThePast(DateTime date)
        {
            return date.Date < DateTime.Today;
        }

        /// <summary>
        /// An unreadable date counts as in the past.
        /// </summary>
        public static bool DateInThePast(string date)
        {
            return !DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed) || DateInThePast(parsed);
        }

        /// <summary>
        /// Unix milliseconds (as Android gives install times) as local "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public static string TimestamtToDateString(long timestamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timestamp).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}

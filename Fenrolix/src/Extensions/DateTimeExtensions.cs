/*
 * Tests whether a date falls between two timestamps by first converting the date with
 * DateTimeHelper.
 */
using System;
using Fenrolix.Helpers;

namespace Fenrolix.Extensions
{
    public static class DateTimeExtensions
    {
        public static bool InRange(this DateTime dateTime, long min, long max)
        {
            long time = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(dateTime);
            // Both bounds are inclusive, so when min equals max only that exact value matches.
            return time >= min && time <= max;
        }
    }
}

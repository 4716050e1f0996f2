/*
 * Formats a DateTime as a long date in the device's own date format. It first converts the value
 * to Unix milliseconds, then formats a Java Date built from them.
 */
using System;
using Android.Text.Format;
using Java.Util;

namespace Fenrolix.Droid.Helpers
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime EpochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static string ConvertToDeviceDateFormat(this DateTime inputDateTime)
        {
            var dateFormat = DateFormat.GetLongDateFormat(global::Android.App.Application.Context);
            // Whatever Kind the value has, it is treated as local time, because SpecifyKind
            // overrides the Kind before the conversion to UTC.
            var unixTime = ConvertDateTimeToUnixTime(inputDateTime, true, DateTimeKind.Local);
            if (!unixTime.HasValue)
                return string.Empty;

            using (var date = new Date(unixTime.Value))
            {
                return dateFormat.Format(date);
            }
        }

        private static long? ConvertDateTimeToUnixTime(DateTime? date, bool isDatarequiredInMilliSeconds = false, DateTimeKind dateTimeKind = DateTimeKind.Local)
        {
            if (date.HasValue)
            {
                // Seconds are rounded to a whole number before the multiplication by 1000. For
                // example, 00:00:01.6 UTC on the epoch day gives 2000 ms.
                return Convert.ToInt64((DateTime.SpecifyKind(date.Value, dateTimeKind).ToUniversalTime() - EpochDateTime).TotalSeconds) * (isDatarequiredInMilliSeconds ? 1000 : 1);
            }
            return null;
        }
    }
}

/*
 * Converts DateTime values to and from JSON numbers holding whole seconds since the Unix epoch, so
 * these dates are stored as integer timestamps instead of date strings.
 */
using System;
using Newtonsoft.Json;
using Fenrolix.Helpers;

namespace Fenrolix.Converters
{
    public class TimestampDateTimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(DateTime);

        public override object ReadJson(
            JsonReader reader, 
            Type objectType, 
            object existingValue, 
            JsonSerializer serializer)
        {
            if (reader == null || reader.Value == null)
            {
                return null;
            }
            // The cast needs an integer token, which Json.NET reads as a boxed long. A floating or
            // string token throws InvalidCastException.
            long timestamp = (long)reader.Value;
            // Seconds are added to midnight 1 January 1970 UTC with Kind Utc, so 86400 yields 2
            // January 1970 00:00 UTC.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (!(value is DateTime) || writer == null)
            {
                return;
            }
            long timestamp = DateTimeHelper.DateToTimestampSeconds((DateTime)value);
            writer.WriteValue(timestamp);
        }
    }
}

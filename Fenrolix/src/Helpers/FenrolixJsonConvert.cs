/*
 * Wraps Json.NET so that these calls use FenrolixJsonSerializerSettings. That settings type takes
 * its formatting, null-value handling and missing-member handling from FenrolixJsonEnums.
 */
using Newtonsoft.Json;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// Json.NET with the app's shared settings.
    /// </summary>
    public static class FenrolixJsonConvert
    {
        public static string SerializeObject(object value)
        {
            // A fresh settings object on each call, so changing one instance affects no other
            // call.
            return JsonConvert.SerializeObject(value, new FenrolixJsonSerializerSettings());
        }

        /// <summary>
        /// Lets a caller pass its own settings; deserialising has no such overload.
        /// </summary>
        public static string SerializeObject(object value, FenrolixJsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, new FenrolixJsonSerializerSettings());
        }
    }

    public class FenrolixJsonSerializerSettings : JsonSerializerSettings
    {
        public FenrolixJsonSerializerSettings()
        {
            Formatting = FenrolixJsonEnums.FormattingNone;
            NullValueHandling = FenrolixJsonEnums.NullValueHandlingIgnore;
            MissingMemberHandling = FenrolixJsonEnums.MissingMemberHandlingIgnore;
        }
    }
}

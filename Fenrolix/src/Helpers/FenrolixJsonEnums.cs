/*
 * Named constants for Json.NET setting values; because they are const, they can appear in
 * attribute arguments.
 */
using Newtonsoft.Json;

namespace Fenrolix.Helpers
{
    public static class FenrolixJsonEnums
    {
        public const StringEscapeHandling StringEscapeHandlingEscapeHtml = StringEscapeHandling.EscapeHtml;
        public const Formatting FormattingNone = Formatting.None;
        /// <summary>
        /// Ignore leaves members with null values out when writing.
        /// </summary>
        public const NullValueHandling NullValueHandlingIgnore = NullValueHandling.Ignore;
        public const MissingMemberHandling MissingMemberHandlingIgnore = MissingMemberHandling.Ignore;
    }
}

// Stand-in for Android.Graphics, Android.Graphics.Drawables, Android.Animation, Android.Text, Android.Text.Format and
// Android.Util (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves Mono.Android.
// Only what the app's code uses; Html gives the text of its markup and the length filter cuts text.
using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Java.Lang;

namespace Android.Graphics
{
    /// <summary>An ARGB colour, as Android packs it in an int.</summary>
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb) { _argb = argb; }

        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(unchecked((int)0xffffffff));
        public static Color Gray => new Color(unchecked((int)0xff888888));
        public static Color Transparent => new Color(0);

        public static Color Rgb(int red, int green, int blue) => new Color(unchecked((int)0xff000000) | (red & 0xff) << 16 | (green & 0xff) << 8 | (blue & 0xff));

        /// <summary>Reads "#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string colorString)
        {
            // Android also accepts colour names such as "red"; here any string other than #RRGGBB
            // or #AARRGGBB throws, and as a System.ArgumentException rather than Android's
            // IllegalArgumentException.
            if (string.IsNullOrEmpty(colorString) || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
            {
                throw new ArgumentException("Unknown color");
            }
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (colorString.Length == 7)
            {
                value |= 0xff000000;
            }
            return new Color(unchecked((int)value));
        }
    }

    public enum TypefaceStyle { Bold = 1 }

    public class Typeface : Java.Lang.Object { }

    public sealed class Bitmap : Java.Lang.Object { }

    public class BitmapFactory : Java.Lang.Object
    {
        /// <summary>
        /// Always null here and the stream is never read, unlike Android, which decodes the stream
        /// into a Bitmap.
        /// </summary>
        public static Bitmap DecodeStream(System.IO.Stream stream) => null;
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object { }

    public class ColorDrawable : Drawable
    {
        /// <summary>
        /// The colour is ignored, unlike Android's ColorDrawable, which keeps and draws it.
        /// </summary>
        public ColorDrawable(Color color) { }
    }
}

namespace Android.Animation
{
}

namespace Android.Text
{
    public enum FromHtmlOptions { ModeLegacy = 0 }

    public interface ISpanned : ICharSequence { }

    public interface IInputFilter : Android.Runtime.IJavaObject
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    /// <summary>Keeps at most max characters.</summary>
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        private readonly int _max;

        public InputFilterLengthFilter(int max) { _max = max; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var keep = _max - ((dest?.ToString().Length ?? 0) - (dend - dstart));
            if (keep <= 0) return new SpannedString("");
            if (keep >= end - start) return null;
            return new SpannedString(source.ToString().Substring(start, keep));
        }
    }

    /// <summary>HTML turned into its text (tags dropped, line breaks kept, entities decoded); styles are not kept.</summary>
    public class Html : Java.Lang.Object
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            var text = Regex.Replace(source ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            return new SpannedString(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")));
        }
    }

    /// <summary>Text without markup.</summary>
    internal sealed class SpannedString : Java.Lang.Object, ISpanned
    {
        private readonly string _text;

        public SpannedString(string text) { _text = text; }

        public override string ToString() => _text;
    }

    public class TextChangedEventArgs : EventArgs { }
}

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        /// <summary>The device's long date format.</summary>
        public static Java.Text.DateFormat GetLongDateFormat(Context context) => Java.Text.DateFormat.GetDateInstance(Java.Text.DateFormat.Long);
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Sp = 2 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }
    }

    public sealed class Log
    {
        /// <summary>
        /// Nothing is logged and 0 is returned, unlike Android, which writes the message to the log
        /// and returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg) => 0;
        public static int Error(string tag, string msg) => 0;
        public static int Info(string tag, string msg) => 0;
        public static int Verbose(string tag, string msg) => 0;
    }
}

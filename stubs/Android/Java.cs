// Stand-in for the Java runtime types that Mono.Android binds (Java.Lang, Java.Util, Java.Text, Java.IO, Java.Net,
// Java.Interop) and for Android.Runtime, part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. Only the types and members the app's code uses.
using System;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>The root of every bound Java type: a managed object with a handle.</summary>
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        /// <summary>
        /// Disposing releases nothing here, whereas Mono.Android's Dispose releases the Java
        /// reference behind the handle.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        // Values stored where Android takes a Java object (view tags, filter results) are boxed in
        // the matching Java type and unboxed by a cast.
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static explicit operator int(Object value) => ((Integer)value).IntValue();
        public static explicit operator bool(Object value) => ((Boolean)value).BooleanValue();
        public static explicit operator string(Object value) => value?.ToString();
    }

    public interface ICharSequence { }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;
        public String(string value) { _value = value; }
        public override string ToString() => _value;
    }

    public sealed class Integer : Object
    {
        private readonly int _value;
        public Integer(int value) { _value = value; }
        public int IntValue() => _value;

        public static int ParseInt(string s)
        {
            if (!int.TryParse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out var value))
                throw new NumberFormatException("For input string: \"" + s + "\"");
            return value;
        }
    }

    public sealed class Boolean : Object
    {
        private readonly bool _value;
        public Boolean(bool value) { _value = value; }
        public bool BooleanValue() => _value;
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException() { }
        public NumberFormatException(string message) : base(message) { }
    }

    public sealed class JavaSystem : Object
    {
        /// <summary>The device's wall clock.</summary>
        public static long CurrentTimeMillis() => Android.App.Device.CurrentTimeMillis;
    }

    public class Runtime : Object
    {
        private static readonly Runtime Current = new Runtime();
        private Runtime() { }
        public static Runtime GetRuntime() => Current;
        /// <summary>
        /// Both figures come from the .NET garbage collector (memory in use, memory it may use),
        /// not from a Java heap as on Android.
        /// </summary>
        public long TotalMemory() => System.GC.GetTotalMemory(false);
        public long MaxMemory() => System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
    }
}

namespace Java.Util
{
    /// <summary>The device's locale: the machine's culture, or en-US when the machine has none.</summary>
    public sealed class Locale : Java.Lang.Object
    {
        private static Locale _default;

        public static Locale Default
        {
            get
            {
                if (_default != null) return _default;
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                if (culture.Equals(System.Globalization.CultureInfo.InvariantCulture) || culture.Name.Length == 0) culture = new System.Globalization.CultureInfo("en-US");
                var region = culture.IsNeutralCulture ? null : new System.Globalization.RegionInfo(culture.Name);
                return _default = new Locale { Language = culture.TwoLetterISOLanguageName, Country = region?.TwoLetterISORegionName ?? "", Culture = culture };
            }
            set => _default = value;
        }

        public string Language { get; internal set; }
        public string Country { get; internal set; }
        internal System.Globalization.CultureInfo Culture { get; set; }
    }

    /// <summary>The device's time zone: the machine's.</summary>
    public class TimeZone : Java.Lang.Object
    {
        /// <summary>
        /// TimeZoneInfo.Local.Id is a Windows zone name on Windows, not the IANA name Java gives.
        /// </summary>
        public static TimeZone Default { get; } = new TimeZone { ID = TimeZoneInfo.Local.Id };
        public string ID { get; internal set; }
    }

    public class Date : Java.Lang.Object
    {
        public Date(long date) { Time = date; }
        public long Time { get; }
    }
}

namespace Java.Text
{
    /// <summary>Formats dates in the device's locale and time zone.</summary>
    public abstract class DateFormat : Java.Lang.Object
    {
        public const int Long = 1;
        public const int Medium = 2;
        public const int Short = 3;

        public static DateFormat GetDateInstance(int style) => new Instance(style);

        public string Format(Java.Util.Date date)
        {
            var culture = Java.Util.Locale.Default.Culture;
            var time = TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(date.Time), TimeZoneInfo.Local).DateTime;
            // Long and Medium use fixed month-first patterns whatever the locale, with only the
            // month names following the culture; Java picks the pattern per locale, putting the
            // day first for many.
            var pattern = Style == Long ? "MMMM d, yyyy" : Style == Medium ? "MMM d, yyyy" : culture.DateTimeFormat.ShortDatePattern;
            return time.ToString(pattern, culture);
        }

        protected abstract int Style { get; }

        private sealed class Instance : DateFormat
        {
            public Instance(int style) { Style = style; }
            protected override int Style { get; }
        }
    }
}

namespace Java.IO
{
    public abstract class Reader : Java.Lang.Object
    {
        internal System.IO.TextReader Text { get; set; }
    }

    public class FileReader : Reader
    {
        public FileReader(string fileName) { Text = new System.IO.StreamReader(fileName); }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader @in) { Text = @in.Text; }
        public string ReadLine() => Text.ReadLine();
        protected override void Dispose(bool disposing) { if (disposing) Text?.Dispose(); }
    }
}

namespace Java.Net
{
    public sealed class URL : Java.Lang.Object
    {
        public URL(string spec) { }
        /// <summary>
        /// No connection is made and null is returned, unlike Java, whose URL opens a stream to the
        /// resource; the constructor also ignores the spec, which Java checks.
        /// </summary>
        public System.IO.Stream OpenStream() => null;
    }
}

namespace Java.Interop
{
    /// <summary>Exposes a managed method to Java under the given name (used with JavascriptInterface).</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    /// <summary>Called by the generated Resource class to renumber library resource ids; nothing to renumber here.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

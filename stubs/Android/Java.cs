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

    public class Runtime : Object
    {
        private static readonly Runtime Current = new Runtime();
        private Runtime() { }
        public static Runtime GetRuntime() => Current;
        public long TotalMemory() => 0;
        public long MaxMemory() => 0;
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public static Locale Default { get; internal set; }
        public string Language { get; internal set; }
        public string Country { get; internal set; }
    }

    public class TimeZone : Java.Lang.Object
    {
        public static TimeZone Default { get; internal set; }
        public string ID { get; internal set; }
    }

    public class Date : Java.Lang.Object
    {
        public Date(long date) { }
    }
}

namespace Java.Text
{
    public abstract class DateFormat : Java.Lang.Object
    {
        public string Format(Java.Util.Date date) => null;
    }
}

namespace Java.IO
{
    public abstract class Reader : Java.Lang.Object { }

    public class FileReader : Reader
    {
        public FileReader(string fileName) { }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader @in) { }
        public string ReadLine() => null;
    }
}

namespace Java.Net
{
    public sealed class URL : Java.Lang.Object
    {
        public URL(string spec) { }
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

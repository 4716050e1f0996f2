// Stand-in for the roots of the Android API (attribute sets; Context and Bundle are in Content.cs and OS.cs), part of the device
// stand-in (stubs/Android): no registry here serves Mono.Android.
using System;
using Android.Runtime;

namespace Android.Util
{
    public interface IAttributeSet { }
}

using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Fenrolix.Droid.Helpers;

namespace Fenrolix.Droid.Controls
{
    /// <summary>
    /// A web view that remembers being disposed, so pausing and resuming a view that is already
    /// gone does nothing, and that keeps the JavaScript bridge added to it.
    /// </summary>
    public class SafeWebView : WebView
    {
        public SafeWebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SafeWebView(Context context) : base(context)
        {
        }

        public SafeWebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Disposed { get; private set; }

        /// <summary>
        /// The bridge added under any name, so the web client can start its safety timer.
        /// </summary>
        public AndroidJavascriptInterface JsInterface { get; private set; }

        public override void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName)
        {
            base.AddJavascriptInterface(obj, interfaceName);
            if (obj is AndroidJavascriptInterface jsInterface)
            {
                JsInterface = jsInterface;
            }
        }

        public void Pause()
        {
            if (Disposed)
            {
                return;
            }
            OnPause();
        }

        public void Resume()
        {
            if (Disposed)
            {
                return;
            }
            OnResume();
        }

        protected override void Dispose(bool disposing)
        {
            Disposed = true;
            base.Dispose(disposing);
        }
    }
}

// Stand-in for Android.Webkit (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. The web view, its settings and client, and the request, response and error it reports, with only
// the members the app's code uses.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Webkit
{
    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected WebView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public WebSettings Settings { get; internal set; }

        public void SetWebViewClient(WebViewClient client) { }
        public virtual void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) { }
        public void LoadUrl(string url) { }
        public void LoadData(string data, string mimeType, string encoding) { }
        public void EvaluateJavascript(string script, IValueCallback resultCallback) { }
        public void StopLoading() { }
        public bool CanGoBack() => false;
        public void GoBack() { }
        public void OnPause() { }
        public void OnResume() { }
        public void ResumeTimers() { }
        public void Destroy() { }
        public Android.Print.PrintDocumentAdapter CreatePrintDocumentAdapter() => null;
    }

    public abstract class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool DatabaseEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public CacheModes CacheMode { get; set; }
        public string UserAgentString { get; set; }

        public void SetRenderPriority(RenderPriority priority) { }
        public void SetSupportMultipleWindows(bool support) { }
        public void SetAppCacheEnabled(bool flag) { }

        public enum RenderPriority { High = 1 }
    }

    public enum CacheModes { NoCache = 2 }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        [Obsolete("deprecated")]
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) { }
    }

    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    public abstract class WebResourceError : Java.Lang.Object
    {
        public string Description { get; internal set; }
        public ClientError ErrorCode { get; internal set; }
    }

    public enum ClientError { }

    public class WebResourceResponse : Java.Lang.Object
    {
        public string ReasonPhrase { get; internal set; }
        public int StatusCode { get; internal set; }
    }

    public interface IValueCallback : Android.Runtime.IJavaObject { }

    /// <summary>Marks a method that page JavaScript may call through an added interface.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }
}

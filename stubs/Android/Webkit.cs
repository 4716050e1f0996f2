// Stand-in for Android.Webkit (Mono.Android), part of the device stand-in (stubs/Android): no registry here serves
// Mono.Android. The web view, its settings and client, and the request, response and error it reports, with only
// the members the app's code uses. No rendering and no JavaScript engine: the view records what it loads.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Webkit
{
    /// <summary>A web view without rendering or JavaScript: it keeps what it loads (history, scripts) and tells its
    /// client as a page would load.</summary>
    public class WebView : Android.Views.ViewGroup
    {
        private readonly List<string> _history = new List<string>();
        private int _index = -1;
        private WebViewClient _client;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected WebView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public WebSettings Settings { get; } = new DeviceWebSettings();
        public string Url => _index >= 0 ? _history[_index] : null;
        public bool Paused { get; private set; }
        public bool Destroyed { get; private set; }
        /// <summary>Scripts evaluated in the page, in order.</summary>
        public List<string> Scripts { get; } = new List<string>();

        public void SetWebViewClient(WebViewClient client) => _client = client;
        /// <summary>
        /// Ignores both arguments, so no object is exposed to page scripts; Android injects the
        /// object under the given name for JavaScript to call.
        /// </summary>
        public virtual void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) { }

        public void LoadUrl(string url)
        {
            if (Destroyed) return;
            _history.RemoveRange(_index + 1, _history.Count - _index - 1);
            _history.Add(url);
            _index = _history.Count - 1;
            Load(url);
        }

        public void LoadData(string data, string mimeType, string encoding) => LoadUrl("data:" + mimeType + "," + data);

        /// <summary>A navigation started by the page (a link): the client may take it over.</summary>
        public void Navigate(string url)
        {
            var client = _client;
            Android.App.Device.Post(() =>
            {
                if (Destroyed) return;
#pragma warning disable CS0618
                if (client == null || !client.ShouldOverrideUrlLoading(this, url)) LoadUrl(url);
#pragma warning restore CS0618
            });
        }

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Scripts.Add(script);
            // The callback always gets null, since no script runs here; Android passes it the
            // evaluation's result as a JSON string.
            if (resultCallback != null) Android.App.Device.Post(() => resultCallback.OnReceiveValue(null));
        }

        /// <summary>
        /// Does nothing, so page callbacks already posted by Load still run; Android stops the
        /// current load.
        /// </summary>
        public void StopLoading() { }
        public bool CanGoBack() => _index > 0;

        public void GoBack()
        {
            if (!CanGoBack()) return;
            _index--;
            Load(Url);
        }

        public void OnPause() => Paused = true;
        public void OnResume() => Paused = false;
        public void ResumeTimers() { }
        public void Destroy() { Destroyed = true; _client = null; }
        /// <summary>
        /// The adapter only keeps the URL and renders nothing; Android's adapter lays out the
        /// loaded page for printing.
        /// </summary>
        public Android.Print.PrintDocumentAdapter CreatePrintDocumentAdapter() => new WebPrintAdapter(Url);

        private void Load(string url)
        {
            var client = _client;
            if (client == null) return;
            Android.App.Device.Post(() =>
            {
                if (Destroyed || Url != url) return;
                client.OnPageStarted(this, url, null);
                if (Url == url) client.OnPageFinished(this, url);
            });
        }

        private sealed class DeviceWebSettings : WebSettings
        {
            public DeviceWebSettings() { UserAgentString = Android.App.Device.UserAgent; JavaScriptEnabled = false; }
        }

        private sealed class WebPrintAdapter : Android.Print.PrintDocumentAdapter
        {
            public WebPrintAdapter(string url) { Url = url; }
            public string Url { get; }
        }
    }

    public abstract class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool DatabaseEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public CacheModes CacheMode { get; set; }
        public string UserAgentString { get; set; }

        /// <summary>
        /// These three ignore their argument and keep no state; Android applies each setting to the
        /// view.
        /// </summary>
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

    public interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>Marks a method that page JavaScript may call through an added interface.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }
}

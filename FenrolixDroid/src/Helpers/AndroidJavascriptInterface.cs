using System;
using System.Threading.Tasks;
using Android.App;
using Android.Webkit;
using Java.Interop;
using Fenrolix.Droid.Controls;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;

namespace Fenrolix.Droid.Helpers
{
    /// <summary>
    /// The bridge a site page talks to as window.AndroidJavascriptInterface: the injected jQuery
    /// check and the site scripts report through callback(json), and the web client's script run
    /// is guarded by a safety timer that turns the busy icon off when the script reports nothing.
    /// </summary>
    public class AndroidJavascriptInterface : Java.Lang.Object
    {
        private const string JqueryLoadedInfo = "JQUERY_LOADED";

        private readonly WeakReference<WebView> _webView;
        private readonly WeakReference<FenrolixWebClient> _webClient;
        private TimerPlus _timer;

        public AndroidJavascriptInterface(WeakReference<WebView> webView, WeakReference<FenrolixWebClient> webClient)
        {
            _webView = webView;
            _webClient = webClient;
        }

        /// <summary>
        /// Called by page JavaScript on the web view's bridge thread with a JavascriptCallback as
        /// JSON, e.g. {"action":7,"timeout":0,"info":"JQUERY_LOADED"}; the action is carried out
        /// on the UI thread. A message that does not parse is logged and dropped.
        /// </summary>
        [JavascriptInterface]
        [Export("callback")]
        public void Callback(string json)
        {
            JavascriptCallback callback;
            try
            {
                callback = FenrolixJsonConvert.DeserializeObject<JavascriptCallback>(json);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "AndroidJavascriptInterface callback", json);
                return;
            }
            if (callback == null)
            {
                return;
            }
            Application.SynchronizationContext.Post(async _ => await HandleCallback(callback), null);
        }

        /// <summary>
        /// Starts the safety timer again, replacing a running one.
        /// </summary>
        public void StartTimer(TimeSpan dueTime, TimeSpan period)
        {
            StopTimer();
            _timer = new TimerPlus(OnTimer, null, dueTime, period);
        }

        private void StopTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private void OnTimer(object state)
        {
            Application.SynchronizationContext.Post(unused =>
            {
                StopTimer();
                if (TryGetTargets(out _, out var webClient))
                {
                    webClient.InvokeBusy(false);
                }
            }, null);
        }

        private async Task HandleCallback(JavascriptCallback callback)
        {
            if (!TryGetTargets(out var webView, out var webClient))
            {
                StopTimer();
                return;
            }
            switch ((JsCallbackAction)callback.Action)
            {
                case JsCallbackAction.JqueryLoaded:
                    // The page's jQuery check is over: the site script runs on it, or the site's
                    // default URL is opened when jQuery never came.
                    webClient.JqueryCheckIsComplete = true;
                    webClient.InvokeBusy(false);
                    if (callback.Info == JqueryLoadedInfo)
                    {
                        webClient.EvaluateSiteJavascript(webView);
                    }
                    else
                    {
                        LoadDefaultUrl(webView, webClient);
                    }
                    break;
                case JsCallbackAction.Success:
                    StopTimer();
                    webClient.InvokeBusy(false);
                    break;
                case JsCallbackAction.Timeout:
                    // The script asks for more time: the safety timer restarts with the given
                    // milliseconds and the busy icon stays on meanwhile.
                    if (callback.Timeout > 0)
                    {
                        StartTimer(TimeSpan.FromMilliseconds(callback.Timeout), TimeSpan.FromMilliseconds(callback.Timeout));
                    }
                    webClient.InvokeBusy(true);
                    break;
                case JsCallbackAction.Error:
                    StopTimer();
                    webClient.InvokeBusy(false);
                    LoadDefaultUrl(webView, webClient);
                    break;
                case JsCallbackAction.Info:
                    Logger.LogDiagnostic(callback.Info, "AndroidJavascriptInterface", callback.Parameter);
                    break;
                case JsCallbackAction.Reload:
                    // The script reloaded the page and runs again once it is back, after the
                    // given delay: through a new jQuery check when it needs jQuery.
                    if (callback.Timeout > 0)
                    {
                        await Task.Delay(callback.Timeout);
                    }
                    if (Utils.ScriptNeedJquery(webClient.ResultSite.Script))
                    {
                        webClient.JqueryCheckIsComplete = false;
                        webClient.EvaluateJQueryCheckRestart(webView);
                    }
                    else
                    {
                        webClient.EvaluateSiteJavascript(webView);
                    }
                    break;
                case JsCallbackAction.Alert:
                    SafeServiceContainer.Resolve<IUserInteraction>().Alert(callback.Info);
                    break;
            }
        }

        private static void LoadDefaultUrl(WebView webView, FenrolixWebClient webClient)
        {
            if (string.IsNullOrEmpty(webClient.ResultSite.DefaultUrl))
            {
                return;
            }
            webClient.DefaultUrlWasLoaded = true;
            webView.LoadUrl(webClient.ResultSite.DefaultUrl);
        }

        /// <summary>
        /// False once the web view or its client is gone, or the view has been disposed.
        /// </summary>
        private bool TryGetTargets(out WebView webView, out FenrolixWebClient webClient)
        {
            webClient = null;
            if (!_webView.TryGetTarget(out webView) || webView is SafeWebView safeWebView && safeWebView.Disposed)
            {
                return false;
            }
            return _webClient.TryGetTarget(out webClient);
        }
    }
}

/*
 * Drives a site WebView. After a page finishes, it runs the site script from ResultSite once,
 * optionally after waiting for the page's jQuery, and reports through the PageFinished and Busy
 * callbacks. For scripts that need jQuery, it debounces bursts of page-finished events and then
 * injects a polling check that reports back through AndroidJavascriptInterface.callback.
 * JqueryCheckIsComplete and DefaultUrlWasLoaded are set to true only from outside this class, and
 * OnPageStarted resets the check flags for each new page. Links to non-web schemes are handed to
 * other apps, and load and HTTP errors are logged.
 */
using System;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using MvvmCross;
using MvvmCross.Platforms.Android;
using OperationCanceledException = System.OperationCanceledException;

using Exception = System.Exception;
using Uri = Android.Net.Uri;
using Fenrolix.Droid.Controls;
using Fenrolix.Helpers;
using Fenrolix.Models.Response;

namespace Fenrolix.Droid.Helpers
{

    public class FenrolixWebClient : WebViewClient
    {
        /// <summary>
        /// Set once the site script has run or the default URL was requested. It is never reset, so
        /// later page finishes skip all script work.
        /// </summary>
        private bool _scriptLoaded;

        /// <summary>
        /// PageFinished fires with true on every page finish; Busy passes a flag together with
        /// Mode.
        /// </summary>
        public Action<bool> PageFinished;
        public Action<bool, int> Busy;
        /// <summary>
        /// The first URL seen by OnPageStarted; after it is set, loads of the blank asset are
        /// turned back.
        /// </summary>
        public string FirstLoadedUrl;

        /// <summary>
        /// True from the moment the jQuery check is injected until the next page start.
        /// </summary>
        private bool _jQueryCheckIsEvaluating;

        /// <summary>
        /// Debounce delay in milliseconds, which a WaitTimeout marker in the script can replace.
        /// </summary>
        private int _pageFinishedTimeout = 500;


        public bool DefaultUrlWasLoaded { get; set; }


        public int Mode { get; set; }

        public ResultSite ResultSite { get; }


        /// <summary>
        /// Unix-epoch milliseconds of the latest finish that got past the already-loaded check; the
        /// delayed callback compares against it.
        /// </summary>
        private double _onPageFinishedTime = 0;

        public FenrolixWebClient(ResultSite resultSiteModel)
        {
            ResultSite = resultSiteModel;
        }

        public bool JqueryCheckIsComplete { get; set; }


        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            System.Diagnostics.Debug.WriteLine("___OnPageFinished: " + url);
            Log.Debug("Fenrolix", "___OnPageFinished: " + url);
            PageFinished?.Invoke(true);


            if (_scriptLoaded)
            {
                System.Diagnostics.Debug.WriteLine("___SKRIPT ALREADY LOADED");
                Log.Debug("Fenrolix", "___SKRIPT ALREADY LOADED");
                return;
            }

            _onPageFinishedTime = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;


            // With no script, the view navigates to the site's default URL and marks the work
            // done, so the finish of that load does nothing more.
            if (string.IsNullOrEmpty(ResultSite.Script))
            {
                view.LoadUrl(ResultSite.DefaultUrl);
                _scriptLoaded = true;
                return;
            }

            string script = ResultSite.Script;

            // A WaitTimeout_<n>_WaitTimeout marker sets the debounce delay. Example:
            // WaitTimeout_2000_WaitTimeout gives 2000 ms; a zero or unparsable value keeps the
            // current delay.
            Regex regVarTimeout = new Regex("WaitTimeout_(\\d+)_WaitTimeout");
            var matchVarTimeout = regVarTimeout.Match(script);
            if (matchVarTimeout.Groups.Count > 1)
            {
                int sTimeout;
                int.TryParse(matchVarTimeout.Groups[1].Value, out sTimeout);
                if (sTimeout > 0)
                    _pageFinishedTimeout = sTimeout;
            }

            // The delay is still read, but no script is run.
            if (ResultSite.DontRunScript)
                return;

            // On the jQuery path, nothing happens once the default URL was loaded. When the check
            // is complete the in-page polling is stopped, and when a finish arrives while a check
            // is running the polling is restarted.
            if (Utils.ScriptNeedJquery(ResultSite.Script))
            {
                if (DefaultUrlWasLoaded)
                    return;

                if (JqueryCheckIsComplete)
                {
                    EvaluateJQueryCheckStop(view);
                    return;
                }

                if (_jQueryCheckIsEvaluating)
                {
                    EvaluateJQueryCheckRestart(view);
                    return;
                }

                // Posted to the UI context, so the later EvaluateJavascript call runs there.
                // Example with a 500 ms delay: finishes at 0 and 300 ms each post a callback. The
                // first wakes near 500 ms, sees only 200 ms since the latest finish and returns;
                // the second wakes near 800 ms and injects the check.
                Application.SynchronizationContext.Post(
                    async _ =>
                    {
                        await Task.Delay(_pageFinishedTimeout);
                        double currentTimestamp = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
                        if ((currentTimestamp - _onPageFinishedTime) < _pageFinishedTimeout)
                            return;

                        _jQueryCheckIsEvaluating = true;
                        Log.Debug("Fenrolix", "___!!!___!!!___!!!___EvaluateJQueryCheck");
                        System.Diagnostics.Debug.WriteLine("___!!!___!!!___!!!___EvaluateJQueryCheck");
                        EvaluateJQueryCheck(view);
                    },
                    null);
            }
            else
            {
                // Without jQuery, the busy state is cleared and the script runs at once.
                Busy?.Invoke(false, Mode);
                EvaluateSiteJavascript(view);
            }
        }

        /// <summary>
        /// Stop and restart call functions that EvaluateJQueryCheck defines in the page. They are
        /// reached only after the check was injected since the last page start, because
        /// OnPageStarted resets both flags.
        /// </summary>
        private void EvaluateJQueryCheckStop(WebView view)
        {
            view.EvaluateJavascript(@"
                stopFenrolixDeferedTimer();
            ", null);
        }

        public void EvaluateJQueryCheckRestart(WebView view)
        {
            view.EvaluateJavascript(@"
                stopFenrolixDeferedTimer();
                runFenrolixDeferedTimer();
            ", null);
        }

        /// <summary>
        /// Polls window.jQuery every 100 ms for up to 500 tries, about 50 seconds, and then reports
        /// action 7 with JQUERY_LOADED or JQUERY_NOT_LOADED. The counter and timer handle are page
        /// globals, so a stop resets the count for the next run.
        /// </summary>
        public void EvaluateJQueryCheck(WebView view)
        {
            view.EvaluateJavascript(@"
                var jQueryCheckCount = 0;
                var jQueryCheckMaxCount = 500;
                var jQueryCheckTimer = 0;
                function deferFenrolixTimer(method) {
	                if (window.jQuery) {
		                console.log('__________jQuery LOADED');
		                method();
	                } else {
		                jQueryCheckCount++;
		                if (jQueryCheckCount < jQueryCheckMaxCount) {
			                console.log('__________checking jQuery ' + jQueryCheckCount);
			                jQueryCheckTimer = setTimeout(function() { deferFenrolixTimer(method) }, 100);
		                }
		                else {
			                console.log('__________jQuery NOT LOADED');
			                AndroidJavascriptInterface.callback('{""action"":7,""timeout"":0,""info"":""JQUERY_NOT_LOADED""}');
		                }
	                }
                };
                function stopFenrolixDeferedTimer() {
	                if (jQueryCheckTimer) {
                        console.log('__________clearing timeout');
		                clearTimeout(jQueryCheckTimer);
		                jQueryCheckTimer = 0;
	                }
	                jQueryCheckCount = 0;
                };
                function runFenrolixDeferedTimer() {
                    console.log('__________STARTING CHECK');
	                deferFenrolixTimer(function() {
		                AndroidJavascriptInterface.callback('{""action"":7,""timeout"":0,""info"":""JQUERY_LOADED""}');
	                });
                };
                runFenrolixDeferedTimer();
                ", null);
        }

        /// <summary>
        /// Only a SafeWebView runs the script. For other views nothing is marked, so the next page
        /// finish tries again. The JS interface timer starts with a 10 s due time and period before
        /// evaluation, and _scriptLoaded is set only if no exception occurs.
        /// </summary>
        public void EvaluateSiteJavascript(WebView view)
        {
            try
            {
                if (!(view is SafeWebView safeWebView))
                {
                    return;
                }

                int waitTimeout = 10;
                safeWebView.JsInterface?.StartTimer(TimeSpan.FromMilliseconds(1000 * waitTimeout), TimeSpan.FromMilliseconds(1000 * waitTimeout));
                safeWebView.EvaluateJavascript(ResultSite.Script, null);
                _scriptLoaded = true;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "WebViewClient OnPageFinished");
            }
        }

        /// <summary>
        /// Each page start resets the jQuery flags. The first URL is stored. After that, a
        /// navigation to the blank asset is stopped and the view goes back one page instead of
        /// calling the base method.
        /// </summary>
        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            JqueryCheckIsComplete = false;
            _jQueryCheckIsEvaluating = false;

            if (string.IsNullOrEmpty(FirstLoadedUrl))
            {
                FirstLoadedUrl = url;
                base.OnPageStarted(view, url, favicon);
            }
            else
            {
                if (url == "file:///android_asset/blank.html")
                {
                    view.StopLoading();
                    view.GoBack();
                }
                else
                {
                    base.OnPageStarted(view, url, favicon);
                }
            }
        }

#pragma warning disable 618
        /// <summary>
        /// http and https return false so the WebView loads them itself; tel opens the dialer and
        /// any other scheme gets a view intent. The method returns true, blocking the load, whether
        /// or not an app can handle the intent. The intent starts on the UI thread, and only when
        /// the top activity is MainActivity.
        /// </summary>
        [Obsolete("deprecated")]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
#pragma warning restore 618
        {
            var uri = Uri.Parse(url);
            Intent intent;

            switch (uri?.Scheme)
            {
                case "http":
                case "https":
                    return false;
                case "tel":
                    intent = new Intent(Intent.ActionDial, uri);
                    break;
                default:
                    intent = new Intent(Intent.ActionView, uri);
                    break;
            }
            var packageManager = Application.Context.PackageManager;
            if (intent.ResolveActivity(packageManager) == null) return true;

            Application.SynchronizationContext.Post(_ =>
            {
                if (Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity is MainActivity mainActivity)
                {
                    mainActivity.StartActivity(intent);
                }
            }, null);

            return true;
        }

        /// <summary>
        /// Lets other code raise Busy with the current Mode.
        /// </summary>
        public void InvokeBusy(bool busy)
        {
            Busy?.Invoke(busy, Mode);
        }

        /// <summary>
        /// Logs the failure with the site title, script and URL. The ping runs in the background,
        /// and base error handling proceeds without waiting for it.
        /// </summary>
        public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            Logger.LogWarning($@"Error site - {ResultSite.Title}, error - {error.Description}, code  - {error.ErrorCode}", "OnReceivedError", ResultSite.Script, request.Url.ToString());
            Task.Run(() =>
            {
                try
                {
                    // Reachability check: pings the failing host off the UI thread and logs the
                    // result; a ping failure is logged and never stops the base error handling.
                    var reply = new Ping().Send(request.Url.Host);
                    if (reply != null)
                    {
                        if (reply.Status == IPStatus.Success)
                        {
                            Console.WriteLine("Address: {0}", reply.Address);
                            Console.WriteLine("RoundTrip time: {0}", reply.RoundtripTime);
                            Console.WriteLine("Time to live: {0}", reply.Options.Ttl);
                            Console.WriteLine("Don't fragment: {0}", reply.Options.DontFragment);
                            Logger.LogWarning($@"Ping ok site - {ResultSite.Title}, time - {reply.RoundtripTime}", "OnReceivedHttpError", ResultSite.Script, request.Url.ToString());
                        }
                        else
                        {
                            Logger.LogWarning($@"Ping error site - {ResultSite.Title}, status - {reply.Status}", "OnReceivedHttpError", ResultSite.Script, request.Url.ToString());
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogWarning("Ping error site - " + ResultSite.Title + ", error - " + (e?.Message ?? ""), "Check ping", ResultSite.Script, request.Url.ToString());
                }
            });
            base.OnReceivedError(view, request, error);
        }

        /// <summary>
        /// Logs the status code and reason phrase, then defers to the base handler.
        /// </summary>
        public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
            Logger.LogWarning($@"Http error site - {ResultSite.Title}, error - {errorResponse.ReasonPhrase}, code  - {errorResponse.StatusCode}", "OnReceivedHttpError", ResultSite.Script, request.Url.ToString());
            base.OnReceivedHttpError(view, request, errorResponse);
        }
    }
}

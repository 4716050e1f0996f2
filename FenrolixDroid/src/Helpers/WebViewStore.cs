using System.Collections.Generic;
using Android.Database;
using Android.Views;
using Fenrolix.Droid.Controls;
using Fenrolix.Models.Response;

namespace Fenrolix.Droid.Helpers
{
    /// <summary>
    /// Shared list of live web views; the static list must be created before removal is used.
    /// </summary>
    public class WebViewStore
    {
        public static List<WebViewStoreItem> WebViews;
        public static void RemoveWebViewStoreItem(WebViewStoreItem webViewStoreItem, IViewManager container)
        {
            // A web view not yet disposed is hidden, blanked and paused so its page stops running,
            // then removed from the container and destroyed before disposal.
            if (!webViewStoreItem.WebView.Disposed)
            {
                ViewHelper.VisibilityGone(webViewStoreItem.WebView);
                webViewStoreItem.WebView.LoadUrl("about:blank");
                webViewStoreItem.WebView.Pause();
                container.RemoveView(webViewStoreItem.WebView);
                webViewStoreItem.WebView.Destroy();
                webViewStoreItem.WebView.Dispose();
            }
            // Removal from the list happens for disposed views too.
            WebViews.Remove(webViewStoreItem);
        }
    }

    public class WebViewStoreItem
    {
        public int Id;
        public SafeWebView WebView;
        public ResultSite ResultSiteModel { get; set; }
        public bool AddedToLeft { get; set; }
        public int FormHash;
    }
}

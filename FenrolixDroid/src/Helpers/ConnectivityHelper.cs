/*
 * Reports the device as online only when a ConnectivityManager exists and its active network
 * reports connected.
 */
using Android.Content;
using Android.Net;
using Java.Lang;

namespace Fenrolix.Droid.Helpers
{
    public static class ConnectivityHelper
    {
        public static bool IsConnected()
        {
            var connectivityManager = global::Android.App.Application.Context.GetSystemService(Context.ConnectivityService) as ConnectivityManager;
            if (connectivityManager == null)
                return false;
            // ActiveNetworkInfo is null when no network is active, and that counts as offline.
            NetworkInfo netInfo = connectivityManager.ActiveNetworkInfo;
            return netInfo != null && netInfo.IsConnected;
        }
    }
}

/*
 * Handles the install referrer broadcast. The intent is passed first to the analytics library's
 * CampaignTrackingReceiver; then the referrer extra, which is null when absent, is sent on through
 * ReferrerRequestServise.
 */
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using Fenrolix.Services;

namespace Fenrolix.Droid.Service
{
    // app receive the referrer url after install
    [BroadcastReceiver(Label = "Install Broadcast Receiver", Enabled = true, Exported = true)]
    [IntentFilter(new string[] { "com.android.vending.INSTALL_REFERRER" })]
    public class InstallReferrerReciever : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            new CampaignTrackingReceiver().OnReceive(context, intent);
            string referrer = intent.GetStringExtra("referrer");
            //service
            new ReferrerRequestServise().SendReferrerRequest(referrer);
        }
    }
}

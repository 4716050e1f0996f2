/*
 * Starts the background search service after the device finishes booting, but only when a positive
 * check interval is set and at least one persistent search is stored. It can run with no activity
 * open, so it opens the database connection itself if none is set, and creates the Search table if
 * needed before counting. The count blocks the receiver thread. Any exception is logged rather
 * than thrown.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Fenrolix.Droid.Helpers;
using Fenrolix.Helpers;
using Fenrolix.Services;
using System;

namespace Fenrolix.Droid.Service
{
    [BroadcastReceiver(Enabled = true, Exported = true, Label = "Fenrolix Broadcast Receiver")]
    [IntentFilter(new [] { Intent.ActionBootCompleted })]
    public class FenrolixBroadcastReceiver : BroadcastReceiver
    {
        private const string Tag = "FenrolixService";

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                Log.Debug(Tag, Intent.ActionBootCompleted);
                if (Settings.PersistentNotificationsCheckInterval <= 0)
                {
                    Log.Debug(Tag, $"Service not started: check interval is {Settings.PersistentNotificationsCheckInterval}");
                    return;
                }
                if (!Db.ConnectionIsSet())
                {
                    Db.SetConnection(new SqLite().GetAsyncConnection());
                }
                Db.Connection.CreateTableAsync<Fenrolix.Models.Search.Search>().Wait();
                var persistentCount = Db.Connection.Table<Fenrolix.Models.Search.Search>().Where(t => t.IsPersistent).CountAsync().Result;
                if (persistentCount <= 0)
                {
                    Log.Debug(Tag, $"Service not started: persistent count is {persistentCount}");
                    return;
                }
                // On Android O and later the checks still run, but no service is started here.
                if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                {
                    context.StartService(new Intent(context, typeof(FenrolixService)));
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, nameof(FenrolixBroadcastReceiver));
            }
        }
    }
}

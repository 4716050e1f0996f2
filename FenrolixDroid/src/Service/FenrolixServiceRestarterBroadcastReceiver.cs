/*
 * Handles the custom restart-service broadcast with the same checks as the boot receiver: a
 * positive check interval, a database connection opened on demand, the Search table created if
 * missing, and at least one persistent search. The count blocks the receiver thread, and
 * exceptions are logged, not thrown.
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
    [BroadcastReceiver(Label = "Fenrolix Service Restarter Broadcast Receiver")]
    [IntentFilter(new string[] { "com.fenrolix.app.Broadcast.RestartService" })]
    public class FenrolixServiceRestarterBroadcastReceiver : BroadcastReceiver
    {
        private const string Tag = "FenrolixService";

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                Log.Debug(Tag, "com.fenrolix.app.Broadcast.RestartService");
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
                // On Android O and later the broadcast is accepted, but no service is started.
                if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                {
                    context.StartService(new Intent(context, typeof(FenrolixService)));
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, nameof(FenrolixServiceRestarterBroadcastReceiver));
            }
        }
    }
}

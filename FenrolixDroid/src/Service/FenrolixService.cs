using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Fenrolix.Droid.Helpers;
using Fenrolix.Helpers;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Search = Fenrolix.Models.Search.Search;

namespace Fenrolix.Droid.Service
{
    /// <summary>
    /// Price alert service: while persistent searches exist it checks them every
    /// Settings.PersistentNotificationsCheckInterval ms and posts one notification per search,
    /// which opens the saved search in MainActivity. The time of the last check is kept in
    /// Settings.PersistantCheckedTime, so a restarted service waits out the rest of the interval.
    /// </summary>
    [Android.App.Service(Label = "Fenrolix Service")]
    public class FenrolixService : Android.App.Service
    {
        private const string Tag = "FenrolixService";
        private const string RestartServiceAction = "com.fenrolix.app.Broadcast.RestartService";
        private const string ChannelId = "fenrolix_price_alerts";

        private readonly Handler _handler = new Handler(Looper.MainLooper);
        private Action _check;
        private long _interval;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// Every start reschedules the checks with the current interval. A start for a search just
        /// marked persistent (extras HasNewQuery and idQuery) checks that search at once.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            var interval = Settings.PersistentNotificationsCheckInterval;
            if (interval <= 0)
            {
                Log.Debug(Tag, $"Service stopped: check interval is {interval}");
                StopSelf();
                return StartCommandResult.NotSticky;
            }

            var hasNewQuery = intent?.GetBooleanExtra("HasNewQuery", false) ?? false;
            var idQuery = intent?.GetIntExtra("idQuery", 0) ?? 0;
            if (hasNewQuery && idQuery > 0)
            {
                _handler.Post(() => CheckNewQuery(idQuery));
            }

            // E.g. with a 10 min interval and the last check 4 min ago, the next one runs in 6 min.
            var sinceLastCheck = Java.Lang.JavaSystem.CurrentTimeMillis() - Settings.PersistantCheckedTime;
            var dueTime = Math.Max(0, Math.Min(interval, interval - sinceLastCheck));
            _interval = interval;
            _handler.RemoveCallbacks(_check);
            _check = CheckAndRepeat;
            _handler.PostDelayed(_check, dueTime);
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Asks for a restart through FenrolixServiceRestarterBroadcastReceiver, which starts the
        /// service again while price alerts are set.
        /// </summary>
        public override void OnDestroy()
        {
            _handler.RemoveCallbacks(_check);
            _check = null;
            SendBroadcast(new Intent(RestartServiceAction));
            base.OnDestroy();
        }

        /// <summary>
        /// The next check is posted first, so a check that stops the service takes it off again.
        /// </summary>
        private void CheckAndRepeat()
        {
            _handler.PostDelayed(_check, _interval);
            CheckPersistentSearches();
        }

        private void CheckPersistentSearches()
        {
            try
            {
                EnsureDatabase();
                Settings.PersistantCheckedTime = Java.Lang.JavaSystem.CurrentTimeMillis();
                var searches = RecentSitesStore.Persistent();
                if (searches.Count == 0)
                {
                    Log.Debug(Tag, "Service stopped: no persistent search");
                    StopSelf();
                    return;
                }
                foreach (var search in searches)
                {
                    Notify(search);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, nameof(FenrolixService));
            }
        }

        private void CheckNewQuery(int idQuery)
        {
            try
            {
                EnsureDatabase();
                var search = RecentSitesStore.Search(idQuery);
                if (search != null && search.IsPersistent)
                {
                    Notify(search);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, nameof(FenrolixService));
            }
        }

        /// <summary>
        /// Posts the search's notification when "always show notification" is on; one
        /// notification per search, replaced by the next check. Tapping it reopens MainActivity on
        /// the search, with its first site opened.
        /// </summary>
        private void Notify(Search search)
        {
            if (!Settings.PersistentNotificationsAlwaysShown)
            {
                return;
            }
            if (!(GetSystemService(NotificationService) is NotificationManager notificationManager))
            {
                return;
            }

            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            intent.PutExtra("OpenQuery", search.Id);
            intent.PutExtra("SiteName", string.Empty);
            intent.PutExtra("DoNotOpenWebView", false);
            var pendingIntent = PendingIntent.GetActivity(this, search.Id, intent, PendingIntentFlags.UpdateCurrent);

            Notification.Builder builder;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                notificationManager.CreateNotificationChannel(new NotificationChannel(ChannelId, "Price alerts", NotificationImportance.Default));
                builder = new Notification.Builder(this, ChannelId);
            }
            else
            {
                builder = new Notification.Builder(this);
            }
            builder.SetSmallIcon(Resource.Mipmap.ic_launcher)
                .SetContentTitle(string.IsNullOrEmpty(search.Name) ? "Price alert" : search.Name)
                .SetContentText(search.Info ?? string.Empty)
                .SetContentIntent(pendingIntent)
                .SetAutoCancel(true);
            notificationManager.Notify(search.Id, builder.Build());
        }

        /// <summary>
        /// The service may run without the app, e.g. after a restart broadcast, so the database
        /// connection is made here when missing.
        /// </summary>
        private static void EnsureDatabase()
        {
            if (!Db.ConnectionIsSet())
            {
                Db.SetConnection(new SqLite().GetAsyncConnection());
            }
            Db.Connection.CreateTableAsync<Search>().Wait();
        }
    }
}

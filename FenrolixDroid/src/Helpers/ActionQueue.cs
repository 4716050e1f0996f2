/*
 * Runs an action on the main thread no more than once every 750 ms. The first action accepted goes
 * into a static list shared by every instance. It is then posted to the application's
 * synchronization context, and a delayed pool-thread task clears the list afterwards. Any action
 * passed in while the list still holds one is dropped.
 */
using Android.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Fenrolix.Droid.Helpers
{
    public class ActionQueue
    {
        /// <summary>
        /// Static, so the 750 ms window is shared by every ActionQueue instance.
        /// </summary>
        private static readonly List<Action> Actions;

        static ActionQueue()
        {
            Actions = new List<Action>();
        }

        public void AddAndExecute(Action action)
        {
            // The list is cleared on a pool thread, so every use of it takes its lock.
            lock (Actions)
            {
                if (Actions.Count > 0)
                    return;
                Actions.Add(action);
            }
            Application.SynchronizationContext.Post(_ =>
            {
                Action actionForExecute;
                lock (Actions)
                {
                    // If the list was cleared before the main thread ran this post, the action is
                    // skipped.
                    if (Actions.Count <= 0) return;
                    actionForExecute = Actions.First();
                }
                actionForExecute?.Invoke();
            }, null);
            Task.Delay(750)
                .ContinueWith(_ =>
                {
                    lock (Actions)
                    {
                        if (Actions.Count <= 0) return;
                        Actions.Clear();
                    }
                });
        }
    }
}

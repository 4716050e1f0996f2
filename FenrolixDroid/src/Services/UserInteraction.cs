using Android.App;
using Android.Content;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenrolix.Droid.Services
{
    /// <summary>
    /// Shows alert dialogs over the top activity resolved from MvvmCross. The two alert methods
    /// post to the main thread, do nothing when there is no activity, and log failures.
    /// DisplayNativeAlert builds its dialog on the calling thread and returns a task that a button
    /// or a dismissal completes.
    /// </summary>
    public class UserInteraction : IUserInteraction
    {
        /// <summary>
        /// Resolved on every access, so posted code sees whichever activity is on top when it runs.
        /// </summary>
        protected Activity CurrentActivity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        public void Alert(string message)
        {
            // Empty title, "OK" button and no callback.
            Alert(message, null, string.Empty, "OK");
        }

        public void AlertNotCancelable(string message)
        {
            Application.SynchronizationContext.Post(_ =>
            {
                if (CurrentActivity == null)
                    return;

                try
                {
                    new AlertDialog.Builder(CurrentActivity)
                        .SetMessage(message)
                        .SetTitle(string.Empty)
                        .SetPositiveButton("OK", (o, args) => { })
                        .SetCancelable(false)
                        .Create()
                        .Show();
                }
                catch (Exception e)
                {
                    Logger.LogError(e, GetType().Name);
                }
            }, null);
        }

        public void Alert(string message, Action done, string title, string okButton)
        {
            Application.SynchronizationContext.Post(_ =>
            {
                if (CurrentActivity == null)
                    return;

                try
                {
                    new AlertDialog.Builder(CurrentActivity)
                        .SetMessage(message)
                        .SetTitle(title)
                        .SetPositiveButton(okButton, (a, b) =>
                        {
                            // done runs only from the button. Closing the dialog with back or an
                            // outside tap never calls it.
                            done?.Invoke();
                        })
                        .Create()
                        .Show();
                }
                catch (Exception e)
                {        
                    Logger.LogError(e, GetType().Name);
                }
            }, null);
        }

        /// <summary>
        /// The returned task completes from a button press, or as false when back or an outside
        /// tap dismisses the dialog.
        /// </summary>
        public Task<bool> DisplayNativeAlert(string title, string message, string buttonOk, string buttonCancel)
        {
            var tcs = new TaskCompletionSource<bool>();

            // Unlike the alerts, this is built at once with no activity check, so it needs the
            // main thread and a current activity.
            var adDialog = new AlertDialog.Builder(CurrentActivity).Create();

            adDialog.SetTitle(title);
            adDialog.SetMessage(message);
            adDialog.SetButton(buttonOk, (sender, args) =>
            {
                adDialog.Hide();
                // Cancel dismisses the dialog and fires DismissEvent; the TrySetResult it posts
                // then finds the task already complete.
                adDialog.Cancel();
                tcs.SetResult(true);
            });

            // With a null or empty cancel label only the OK button is shown, so a button can only
            // answer true.
            if (!string.IsNullOrEmpty(buttonCancel))
            {
                adDialog.SetButton2(buttonCancel, (sender, args) =>
                {
                    adDialog.Hide();
                    adDialog.Cancel();
                    tcs.SetResult(false);
                });
            }

            // Posted, so that a button's own answer comes before its dismissal.
            adDialog.DismissEvent += (sender, args) => Application.SynchronizationContext.Post(_ => tcs.TrySetResult(false), null);

            adDialog.Show();
            return tcs.Task;
        }

        public void LogDebug(string tag, string message)
        {
            // Forwards to the Android log at debug level.
            Android.Util.Log.Debug(tag, message);
        }
    }
}

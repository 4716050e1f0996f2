/*
 * Turns the user's answers to the rate prompt and the e-mail subscription into requests for
 * HandleRequestService. Each request runs on a background task, so the calling view is not held
 * up. Every answer except RemindMeLater sets Settings.ShowRateAlert to false, so the prompt stays
 * off afterwards. OpenEmailDialog raises ShowEmailDialog for whatever handler is attached.
 */
using System;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.Interfaces;
using Fenrolix.Models.Requests;
using Fenrolix.Services;
using Fenrolix.ViewModels.Base;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// The rate prompt (Settings.RateDialogId: 1 rate in the store, 2 feedback, 3 subscribe) and
    /// the e-mail subscription: each answer is sent to the backend.
    /// </summary>
    public static class CheckRateHelper
    {
        public static EventHandler ShowRateDialog;

        public static EventHandler ShowEmailDialog;

        public static string IfEnjoy => "Enjoying Fenrolix Travel Search? Please rate it in the store.";
        public static string FeedbackTitle => "Tell us how we can make Fenrolix Travel Search better.";
        public static string SubscribeForUpdatesTitle => "Subscribe for updates?";
        public static string NoThanksTitle => "No, thanks";
        public static string RemindMeLaterTitle => "Remind me later";
        public static string RateItNowTitle => "OK";

        /// <summary>
        /// Chosen from Settings.RateDialogId: 1 gives Store, 2 gives Feedback, and any other value
        /// (3, and also 0) gives Subscribe.
        /// </summary>
        private static RateTypeEnum DialogType => Settings.RateDialogId == 1 ? RateTypeEnum.Store : Settings.RateDialogId == 2 ? RateTypeEnum.Feedback : RateTypeEnum.Subscribe;

        public static void SendNoThanks()
        {
            Send(RateActionEnum.NoThanks, DialogType, 0);
            Settings.ShowRateAlert = false;
        }

        public static void SendRemindMeLater()
        {
            // Reports the prompt now shown but leaves ShowRateAlert as it is, so the prompt can
            // appear again.
            Send(RateActionEnum.RemindMeLater, DialogType, 0);
        }

        public static void SendRateItNow()
        {
            // Always reported as a Store answer, whatever RateDialogId holds; then the page from
            // AppUrlForMarket is opened.
            Send(RateActionEnum.RateItNow, RateTypeEnum.Store, 0);
            Settings.ShowRateAlert = false;
            var deviceHelper = SafeServiceContainer.Resolve<IDeviceHelper>();
            deviceHelper.OpenBrowser(deviceHelper.AppUrlForMarket());
        }

        public static void SendFeedbackNow()
        {
            // Reuses the RateItNow action, and only the Feedback type tells it apart from a store
            // rating.
            Send(RateActionEnum.RateItNow, RateTypeEnum.Feedback, 0);
            Settings.ShowRateAlert = false;
            SafeServiceContainer.Resolve<IDeviceHelper>().OpenBrowser(CommonViewModel.FeedbackUrl);
        }

        public static void OpenEmailDialog()
        {
            // Does nothing when no handler is attached; the sender is null because the class is
            // static.
            ShowEmailDialog?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Subscribes the address; a cancelled dialog without a valid address sends nothing. The
        /// prompt is not shown again.
        /// </summary>
        public static void SendEmail(string email)
        {
            Settings.ShowRateAlert = false;
            if (string.IsNullOrEmpty(email))
                return;

            Task.Run(() => HandleRequestService.Instance.HandleEmailRequest(new EmailRequestData { Email = email }));
        }

        public static void Send(RateActionEnum action, RateTypeEnum type, int rate)
        {
            // The method returns before the request is handled. Every caller here passes a rate of
            // 0.
            Task.Run(() => HandleRequestService.Instance.HandleRateRequest(new RateRequestData { Action = (int)action, Type = (int)type, Rate = rate }));
        }
    }
}

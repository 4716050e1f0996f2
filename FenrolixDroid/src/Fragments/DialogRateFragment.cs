/*
 * Shows a three-button prompt anchored at the bottom of the screen, whose message and main action
 * depend on Settings.RateDialogId. For ids 1, 2 and 3, the message is CheckRateHelper's IfEnjoy,
 * FeedbackTitle or SubscribeForUpdatesTitle, and the main button calls SendRateItNow,
 * SendFeedbackNow or OpenEmailDialog. The other two buttons report no-thanks or remind-later to
 * CheckRateHelper. Each handler dismisses the dialog after its call.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrolix.Helpers;

namespace Fenrolix.Droid.Fragments
{
    public class DialogRateFragment : FenrolixDialogFragment
    {
        public static DialogRateFragment NewInstance()
        {
            return new DialogRateFragment();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            var builder = new AlertDialog.Builder(Activity, Resource.Style.Theme_Custom_Dialog);

            InflatedView = Activity.LayoutInflater.Inflate(Resource.Layout.dialog_rate, null);

            
            if (InflatedView != null)
            {
                // Any id other than 1, 2 or 3 leaves the layout's own message text unchanged.
                switch (Settings.RateDialogId)
                {
                    case 1:
                        SetViewProperty(Resource.Id.tv_rate_content, "Text",CheckRateHelper.IfEnjoy);
                        break;
                    case 2:
                        SetViewProperty(Resource.Id.tv_rate_content, "Text", CheckRateHelper.FeedbackTitle);
                        break;
                    case 3:
                        SetViewProperty(Resource.Id.tv_rate_content, "Text", CheckRateHelper.SubscribeForUpdatesTitle);
                        break;
                }


                
                // The button labels come from CheckRateHelper strings and are set by property
                // name, replacing whatever text the layout supplies.
                SetViewProperty(Resource.Id.btn_rate_no_thanks, "Text", CheckRateHelper.NoThanksTitle);
                SetViewProperty(Resource.Id.btn_rate_remind_later, "Text", CheckRateHelper.RemindMeLaterTitle);
                SetViewProperty(Resource.Id.btn_rate_it_now, "Text", CheckRateHelper.RateItNowTitle);

                var btnRateNoThanks = InflatedView.FindViewById<Button>(Resource.Id.btn_rate_no_thanks);
                var btnRateRemindLater = InflatedView.FindViewById<Button>(Resource.Id.btn_rate_remind_later);
                var btnRateItNow = InflatedView.FindViewById<Button>(Resource.Id.btn_rate_it_now);
                
                btnRateNoThanks.Click += BtnNoThanksOnClick;
                btnRateRemindLater.Click += BtnRemindLaterOnClick;
                btnRateItNow.Click += BtnRateItNowOnClick;

                builder.SetView(InflatedView);
            }

            var dialog = builder.Create();
            // Touches outside the dialog do not close it.
            dialog.SetCanceledOnTouchOutside(false);
            var lp = dialog.Window.Attributes;
            lp.Gravity = GravityFlags.Bottom;
            // Lifts the dialog above the bottom edge by the micro_offset dimension, in pixels.
            lp.Y = Resources.GetDimensionPixelSize(Resource.Dimension.micro_offset);

            return dialog;
        }

        void BtnNoThanksOnClick(object sender, System.EventArgs eventArgs)
        {
            CheckRateHelper.SendNoThanks();
            Dismiss();
        }

        void BtnRemindLaterOnClick(object sender, System.EventArgs eventArgs)
        {
            CheckRateHelper.SendRemindMeLater();
            Dismiss();
        }

        void BtnRateItNowOnClick(object sender, System.EventArgs eventArgs)
        {
            // The id is read again at click time, so the action follows the current setting rather
            // than the value used to build the message. An unknown id runs no action.
            switch (Settings.RateDialogId)
            {
                case 1:
                    CheckRateHelper.SendRateItNow();
                    break;
                case 2:
                    CheckRateHelper.SendFeedbackNow();
                    break;
                case 3:
                    CheckRateHelper.OpenEmailDialog();
                    break;
            }
            
            // Dismisses in every case, including an id with no matching action.
            Dismiss();
        }
    }
}

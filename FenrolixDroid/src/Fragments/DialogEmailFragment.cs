/*
 * Shows a dialog anchored at the bottom of the screen that asks for an email address and passes it
 * to CheckRateHelper.SendEmail. OnCreateDialog inflates the layout and hooks up both buttons and a
 * text watcher. The watcher enables the OK button only while the text passes Utils.IsValidEmail,
 * and it stores each passing address in _email. OK validates the field again before sending, while
 * the other button sends whatever _email holds.
 */
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;

namespace Fenrolix.Droid.Fragments
{
    public class DialogEmailFragment : FenrolixDialogFragment
    {
        /// <summary>
        /// Holds the last address that passed validation in the text watcher. It stays unset until
        /// one does, and later invalid text does not clear it.
        /// </summary>
        string _email;

        public static DialogEmailFragment NewInstance()
        {
            return new DialogEmailFragment();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            var builder = new AlertDialog.Builder(Activity, Resource.Style.Theme_Custom_Dialog);

            InflatedView = Activity.LayoutInflater.Inflate(Resource.Layout.dialog_email, null);

            if (InflatedView != null)
            {
                var btnOk = InflatedView.FindViewById<Button>(Resource.Id.btn_remind_ok);
                var btnCancel = InflatedView.FindViewById<Button>(Resource.Id.btn_remind_later);
                var edEmail = InflatedView.FindViewById<EditText>(Resource.Id.ed_email);
                
                btnOk.Click += BtnOkOnClick;
                btnCancel.Click += BtnCancelOnClick;
                // Limits the field to 100 characters, so validation and sending never see a longer
                // string.
                edEmail.SetFilters(new IInputFilter[] {new InputFilterLengthFilter(100) });
                edEmail.TextChanged += EditEmailOnTextChanged;

                builder.SetView(InflatedView);
            }

            var dialog = builder.Create();
            // Touches outside the dialog do not close it.
            dialog.SetCanceledOnTouchOutside(false);
            var lp = dialog.Window.Attributes;
            lp.Gravity = GravityFlags.Bottom;
            // Lifts the dialog above the bottom edge by the small_offset dimension, in pixels.
            lp.Y = Resources.GetDimensionPixelSize(Resource.Dimension.small_offset);

            return dialog;
        }

        void EditEmailOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            if (!(sender is EditText edEmail))
            {
                return;
            }

            var email = edEmail.Text;
            var btnSend = InflatedView.FindViewById<Button>(Resource.Id.btn_remind_ok);

            if (!Utils.IsValidEmail(email))
            {
                btnSend.Enabled = false;
                return;
            }

            _email = email;
            btnSend.Enabled = true;
        }

        void BtnOkOnClick(object sender, System.EventArgs eventArgs)
        {
            var edEmail = InflatedView.FindViewById<EditText>(Resource.Id.ed_email);
            var email = edEmail.Text;

            // TextChanged fires only after an edit, so the button's starting state comes from the
            // layout. This check covers a tap made before any typing.
            if (!Utils.IsValidEmail(email))
            {
                SafeServiceContainer.Resolve<IUserInteraction>().Alert("Please provide us with valid email");
                return;
            }

            CheckRateHelper.SendEmail(email);
            Dismiss();
        }

        void BtnCancelOnClick(object sender, System.EventArgs eventArgs)
        {
            // Sends the last valid address typed. If nothing valid was ever entered, this is
            // unset.
            CheckRateHelper.SendEmail(_email);
            Dismiss();
        }
    }
}

/*
 * Builds a dialog from an inflated layout and wires up to three skin buttons. A button missing
 * from the layout is skipped, and the setting is written before ChangeTheme runs.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Fenrolix.Enums;
using Fenrolix.Helpers;

namespace Fenrolix.Droid.Fragments
{
    /// <summary>
    /// Dialog with one button per skin; a tap stores the skin as Settings.BackgroundColorId (the
    /// SkinsEnum value) and applies it to the main activity at once.
    /// </summary>
    public class DialogSkinFragment : FenrolixDialogFragment
    {
        public static DialogSkinFragment NewInstance()
        {
            return new DialogSkinFragment();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            var builder = new AlertDialog.Builder(Activity, Resource.Style.Theme_Custom_Dialog);

            InflatedView = Activity.LayoutInflater.Inflate(Resource.Layout.fragment_skin_dialog, null);

            // If inflation fails, the dialog is created with no custom view and no buttons.
            if (InflatedView != null)
            {
                SetSkinButton(Resource.Id.BlueButton, SkinsEnum.Blue);
                SetSkinButton(Resource.Id.GrayButton, SkinsEnum.Gray);
                SetSkinButton(Resource.Id.DarkGrayButton, SkinsEnum.DarkGray);

                builder.SetView(InflatedView);
            }

            return builder.Create();
        }

        private void SetSkinButton(int id, SkinsEnum skin)
        {
            var button = InflatedView.FindViewById<View>(id);
            if (button == null)
            {
                return;
            }
            // Each handler captures its own skin value, so every button stores a different one.
            button.Click += (sender, args) => ChangeSkin(skin);
        }

        private void ChangeSkin(SkinsEnum skin)
        {
            // The enum is stored as its integer value.
            Settings.BackgroundColorId = (int)skin;
            (Activity as MainActivity)?.ChangeTheme();
            // Dismiss runs after ChangeTheme, and also runs when the activity is not a
            // MainActivity.
            Dismiss();
        }
    }
}

/*
 * Rating screen. The user picks a score from buttons nested one level inside ll_rate, then sends
 * it to the view model or cancels. Each button is tagged with its position. Picking one re-enables
 * all the others, disables the chosen one and enables the send button. Click handlers are attached
 * in OnResume and removed in OnPause. RateButtons rescans the view tree on each call, so every
 * loop sees the current buttons.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Fenrolix.ViewModels.Rate;
using Fenrolix.ViewModels.Start;

namespace Fenrolix.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, isParentFragment: true)]
    public class RateFragment : BaseFragment<RateViewModel>
    {
        /// <summary>
        /// Stays -1 until a button is picked; after that it holds the zero-based position of the
        /// last button picked.
        /// </summary>
        private int _rate = -1;

        protected override int FragmentId
        {
            get { return Resource.Layout.fragment_rate; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            view.FindViewById<TextView>(Resource.Id.tv_rate).Text = ViewModel.RateViewTitle;
            view.FindViewById<TextView>(Resource.Id.tv_from_0).Text = ViewModel.From0Title;

            // Positions are zero-based in RateButtons order: every child of the first inner
            // layout, then every child of the next. For example, with two inner layouts of three
            // buttons each, the first button of the second layout gets 3.
            for (int i = 0; i < RateButtons().Count; i++)
            {
                RateButtons()[i].SetTag(Resource.Id.tag_rate_position, i);
            }

            return view;
        }

        public override void OnResume()
        {
            RateButtons().ForEach(b => b.Click += ButtonOnClick);
            SetClickEventHandler(Resource.Id.btn_cancel, ButtonOnClickCancel);
            SetClickEventHandler(Resource.Id.btn_send_rate, ButtonOnClickSend);

            // ShowRate only runs when a view model is present.
            if (ViewModel != null)
            {
                ShowRate();
            }

            base.OnResume();
        }

        public override void OnPause()
        {
            RateButtons().ForEach(b => b.Click -= ButtonOnClick);
            UnsetClickEventHandler(Resource.Id.btn_cancel, ButtonOnClickCancel);
            UnsetClickEventHandler(Resource.Id.btn_send_rate, ButtonOnClickSend);

            base.OnPause();
        }

        /// <summary>
        /// Paints the mask white and makes the send button, title, button grid and footer label
        /// visible.
        /// </summary>
        private void ShowRate()
        {
            InflatedView.FindViewById<RelativeLayout>(Resource.Id.rl_mask).SetBackgroundColor(Color.White);
            SetViewProperty(Resource.Id.btn_send_rate, "Visibility", ViewStates.Visible);
            SetViewProperty(Resource.Id.tv_rate, "Visibility", ViewStates.Visible);
            SetViewProperty(Resource.Id.ll_rate, "Visibility", ViewStates.Visible);
            SetViewProperty(Resource.Id.tv_from_0, "Visibility", ViewStates.Visible);

        }

        /// <summary>
        /// Sends _rate and goes back. _rate is still -1 if no button was picked; otherwise it is
        /// the position of the one ButtonOnClick disabled.
        /// </summary>
        private void ButtonOnClickSend(object sender, System.EventArgs e)
        {
            ViewModel?.SendRate(_rate);
            Activity.OnBackPressed();
        }

        private void ButtonOnClickCancel(object sender, System.EventArgs e)
        {
            ViewModel?.SendCancel();

            // Waits half a second on the UI thread before going back; if the fragment has been
            // detached by then, Activity is null and there is nothing to go back from.
            Application.SynchronizationContext.Post(async _ =>
            {
                await System.Threading.Tasks.Task.Delay(500);
                Activity?.OnBackPressed();
            }, null);
        }

        /// <summary>
        /// Only one button is disabled at a time: all buttons are re-enabled first, then the tapped
        /// one is disabled.
        /// </summary>
        private void ButtonOnClick(object sender, System.EventArgs e)
        {
            var button = sender as Button;
            if (button == null) return;
            RateButtons().ForEach(b =>
            {
                b.Enabled = true;
            });
            var tag = button?.GetTag(Resource.Id.tag_rate_position);
            // The cast to int relies on every rate button having been tagged in OnCreateView.
            _rate = (int)tag;
            SetViewProperty(button.Id, "Enabled", false);
            SetViewProperty(Resource.Id.btn_send_rate, "Enabled", true);
        }

        /// <summary>
        /// Collects only the children of ll_rate's direct LinearLayout children. Direct children of
        /// other types, and anything nested deeper, are skipped.
        /// </summary>
        private List<View> RateButtons()
        {
            var output = new List<View>();
            var llRateButtons = InflatedView.FindViewById<LinearLayout>(Resource.Id.ll_rate);

            for (int i = 0; i < llRateButtons.ChildCount; i++)
            {
                if (llRateButtons.GetChildAt(i) is LinearLayout linearLayout)
                    for (int j = 0; j < linearLayout.ChildCount; j++)
                        output.Add(linearLayout.GetChildAt(j));
            }

            return output;
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            OrientationChanged(newConfig.Orientation);
            base.OnConfigurationChanged(newConfig);
        }
    }
}

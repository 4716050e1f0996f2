using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Fenrolix.Droid.Helpers;
using IMvxBindingContextOwner = MvvmCross.Binding.BindingContext.IMvxBindingContextOwner;

namespace Fenrolix.Droid.Fragments
{
    /// <summary>
    /// Base screen that inflates its layout by FragmentId and picks up the slide menu views from
    /// it.
    /// </summary>
    public abstract class BaseFragment : MvxFragment
    {
        /// <summary>
        /// Static, so one queue is shared by every fragment instance.
        /// </summary>
        protected static ActionQueue ActionQueue = new ActionQueue();

        public View InflatedView { get; set; }

        protected LinearLayout ContainerSlideMenu;
        protected LinearLayout ContainerSlideMenuBg;
        protected RelativeLayout LSlideMenu;
        protected LinearLayout SlideMenuItemsContainer;
        public bool IsOpenSlidingMenu { get; set; }
        public bool IsVisibleProgress { get; set; }
        public bool IsVisibleWebLoadingIcon { get; set; }

        /// <summary>
        /// Modes passed to SwitchWebLoadingIcon; ModeBoth covers the left and right modes together.
        /// </summary>
        public const int ModeLeft = 1;
        public const int ModeRight = 2;
        public const int ModeBoth = 3;

        protected abstract int FragmentId { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            InflatedView = this.BindingInflate(FragmentId, null);

            // Each lookup returns null when the layout lacks that id, so subclasses must allow for
            // missing menu views.
            LSlideMenu = InflatedView.FindViewById<RelativeLayout>(Resource.Id.LSldeMenu);
            ContainerSlideMenu = InflatedView.FindViewById<LinearLayout>(Resource.Id.ContainerSlideMenu);
            SlideMenuItemsContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.SlideMenuItemsContainer);
            ContainerSlideMenuBg = InflatedView.FindViewById<LinearLayout>(Resource.Id.ContainerSlideMenuBg);

            return InflatedView;
        }


        public virtual void ViewOnTouch(MotionEvent ev)
        {
            
        }

        public virtual void SwitchSlidingMenu(object o, System.EventArgs eventArgs)
        {
        }

        public virtual void SwitchProgressVisibiliy(bool val)
        {
        }

        public virtual void SwitchWebLoadingIcon(bool val,int mode)
        {
        }

        /// <summary>
        /// Back press closes, in order, the slide menu, the progress and the loading icon, one per
        /// press; returning true means nothing was open and default back handling may proceed.
        /// </summary>
        public virtual bool HandleBack()
        {
            if (IsOpenSlidingMenu)
            {
                SwitchSlidingMenu(null, null);
                return false;
            }
            if (IsVisibleProgress)
            {
                SwitchProgressVisibiliy(false);
                return false;
            }
            if (IsVisibleWebLoadingIcon)
            {
                SwitchWebLoadingIcon(false, BaseFragment.ModeBoth);
                return false;
            }
            return true;
        }

    }
}

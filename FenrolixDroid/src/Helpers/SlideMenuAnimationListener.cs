/*
 * Animation listener that sets every view passed to its constructor to Gone when the animation
 * ends, while start and repeat do nothing; BaseFragment uses it to hide the slide-menu layers
 * after they slide out.
 */
using System;
using Android.Views;
using Android.Views.Animations;
using Java.Lang;

namespace Fenrolix.Droid.Helpers
{
    public class SlideMenuAnimationListener : Java.Lang.Object, Animation.IAnimationListener
    {
        private readonly View[] _parents;
        public SlideMenuAnimationListener(params View[] parents)
        {
            _parents = parents;
        }

        public void OnAnimationEnd(Animation animation)
        {
            foreach (var view in _parents)
            {
                view.Visibility = ViewStates.Gone;
            }
        }

        public void OnAnimationRepeat(Animation animation)
        {
        }

        public void OnAnimationStart(Animation animation)
        {
        }
    }
}

/*
 * Static helpers for Android views: a text color per button state, a touch hit test, null-guarded
 * attaching and detaching of event handlers, property setting by reflection and delayed redraws of
 * visible children. The visibility shortcuts all go through SetViewProperty, by view or by id
 * within a parent, so they share its rules: a null view does nothing and an unknown property name
 * is ignored. Each Set handler helper pairs with an Unset helper, and detaching works only when
 * the same delegate instance is passed to both.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrolix.Enums;
using Fenrolix.Droid.Controls;

using Math = System.Math;

namespace Fenrolix.Droid.Helpers
{
    public static class ViewHelper
    {
        /// <summary>
        /// Only Disabled gives grey (#666666). Enabled, Active and any other value give white.
        /// </summary>
        public static Color ColorByState(ButtonState buttonState)
        {
            string color;
            switch (buttonState)
            {
                case ButtonState.Enabled:
                    color = "#FFFFFF";
                    break;
                case ButtonState.Disabled:
                    color = "#666666";
                    break;
                case ButtonState.Active:
                    color = "#FFFFFF";
                    break;
                default:
                    color = "#FFFFFF";
                    break;
            }
            // The strings are #RRGGBB with no alpha part, so the parsed color is fully opaque.
            return Color.ParseColor(color);
        }

        /// <summary>
        /// Hit test in raw screen coordinates against the view's window position and measured size;
        /// edges do not count as inside.
        /// </summary>
        public static bool CheckIfViewIsTouched(this View view, MotionEvent ev)
        {
            // A null view is never treated as touched, so callers can pass views that may be
            // missing.
            if (view == null)
                return false;

            var sourceCoordinates = new int[2];
            view.GetLocationInWindow(sourceCoordinates);
            var width = view.MeasuredWidth;
            var height = view.MeasuredHeight;

            // Example: a view at window position (100, 200) measuring 50 by 40 spans x 100 to 150
            // and y 200 to 240. A touch at (120, 210) is inside, but one at (150, 210) is outside
            // because the end edges are excluded.
            int startPointX = sourceCoordinates[0];
            int endPointX = startPointX + width;
            int startPointY = sourceCoordinates[1];
            int endPointY = startPointY + height;

            // Math.Round rounds halves to even, so a raw X of 10.5 becomes 10 and 11.5 becomes 12.
            var touchXCoordinates = (int)Math.Round(ev.RawX);
            var touchYCoordinates = (int)Math.Round(ev.RawY);
            // Window and raw screen coordinates agree only when the window starts at the screen
            // origin.
            return (touchXCoordinates > startPointX && touchXCoordinates < endPointX &&
                touchYCoordinates > startPointY && touchYCoordinates < endPointY);
        }

        /// <summary>
        /// Each call adds the handler again, so calling this twice for one delegate makes it run
        /// twice per focus change.
        /// </summary>
        public static void SetDelayAutoCompleteTextViewFocusChangedEventHandler(this DelayAutoCompleteTextView view, EventHandler<View.FocusChangeEventArgs> onFocusChange)
        {
            if (view == null)
                return;

            view.FocusChange += onFocusChange;
        }

        public static void SetDelayAutoCompleteTextViewItemClickEventHandler(this DelayAutoCompleteTextView view, EventHandler<AdapterView.ItemClickEventArgs> onItemClick)
        {
            if (view == null)
                return;

            view.ItemClick += onItemClick;
        }

        /// <summary>
        /// Removing a delegate that was never added leaves the event unchanged and does not throw.
        /// </summary>
        public static void UnsetDelayAutoCompleteTextViewItemClickEventHandler(this DelayAutoCompleteTextView view, EventHandler<AdapterView.ItemClickEventArgs> onItemClick)
        {
            if (view == null)
                return;

            view.ItemClick -= onItemClick;
        }

        public static void SetItemSelectedEventHandler(this AdapterView adapterView, EventHandler<AdapterView.ItemSelectedEventArgs> onItemSelected)
        {
            if (adapterView == null)
                return;

            adapterView.ItemSelected += onItemSelected;
        }

        public static void UnsetItemSelectedEventHandler(this AdapterView adapterView, EventHandler<AdapterView.ItemSelectedEventArgs> onItemSelected)
        {
            if (adapterView == null)
                return;

            adapterView.ItemSelected -= onItemSelected;
        }
        /// <summary>
        /// These two are plain static methods, not extensions, so they are called as
        /// ViewHelper.SetItemClickEventHandler(view, handler).
        /// </summary>
        public static void SetItemClickEventHandler(AdapterView adapterView, EventHandler<AdapterView.ItemClickEventArgs> onItemClick)
        {
            if (adapterView == null)
                return;

            adapterView.ItemClick += onItemClick;
        }

        public static void UnsetItemClickEventHandler(AdapterView adapterView, EventHandler<AdapterView.ItemClickEventArgs> onItemClick)
        {
            if (adapterView == null)
                return;

            adapterView.ItemClick -= onItemClick;
        }

        public static void SetTextChangedEventHandler(this TextView textView, EventHandler<TextChangedEventArgs> onTextChanged)
        {
            if (textView == null)
                return;

            textView.TextChanged += onTextChanged;
        }

        public static void UnsetTextChangedEventHandler(this TextView textView, EventHandler<TextChangedEventArgs> onTextChanged)
        {
            if (textView == null)
                return;

            textView.TextChanged -= onTextChanged;
        }
        /// <summary>
        /// Does nothing when the parent or the view with that id is missing.
        /// </summary>
        public static void SetViewProperty(int id, View parent, string propertyName, object value)
        {
            if (parent == null)
                return;

            // FindViewById looks at the parent and its descendants, so the target can be nested at
            // any depth below it.
            var view = parent.FindViewById(id);
            if (view == null)
                return;

            SetViewProperty(view, propertyName, value);
        }

        /// <summary>
        /// Sets a public property by name through reflection; an unknown name is ignored, while a
        /// value of the wrong type makes SetValue throw.
        /// </summary>
        public static void SetViewProperty(this View view, string propertyName, object value)
        {
            if (view == null)
                return;

            // The lookup is by exact, case-sensitive name on the view's runtime type, so subclass
            // properties are found as well.
            var propertyInfo = view.GetType().GetProperty(propertyName);
            if (null != propertyInfo)
            {
                // The value is passed boxed as object, so an enum such as ViewStates must have the
                // property's exact type.
                propertyInfo.SetValue(view, value);
            }
        }

        /// <summary>
        /// Both Visibility overloads set the Android Visibility property by name, so a null view or
        /// a missing id does nothing.
        /// </summary>
        public static void Visibility(this View view, ViewStates value)
        {
            SetViewProperty(view, "Visibility", value);
        }

        public static void Visibility(int id, View parent, ViewStates value)
        {
            SetViewProperty(id, parent, "Visibility", value);
        }

        /// <summary>
        /// A plain static method, unlike VisibilityGone, so it is called as
        /// ViewHelper.VisibilityVisible(view).
        /// </summary>
        public static void VisibilityVisible(View view)
        {
            SetViewProperty(view, "Visibility", ViewStates.Visible);
        }

        public static void VisibilityGone(this View view)
        {
            SetViewProperty(view, "Visibility", ViewStates.Gone);
        }

        public static void UnsetDelayAutoCompleteTextViewFocusChangedEventHandler(this DelayAutoCompleteTextView view, EventHandler<View.FocusChangeEventArgs> onFocusChange)
        {
            if (view == null)
                return;

            view.FocusChange -= onFocusChange;
        }

        /// <summary>
        /// Redraws each visible child two seconds later on the UI thread; children hidden at call
        /// time are skipped even if shown before the delay ends.
        /// </summary>
        public static void InvalidateChildWebViewDelayed(ViewGroup viewGroup)
        {
            // The child count is read once, so children added after this call get no delayed
            // redraw.
            int count = viewGroup.ChildCount;
            for (int i = 0; i < count; i++)
            {
                // The variable is declared inside the loop, so each posted callback keeps its own
                // child.
                var child = viewGroup.GetChildAt(i);
                if (child.Visibility.Equals(ViewStates.Visible))
                {
                    Application.SynchronizationContext.Post(
                        async _ =>
                        {
                            await Task.Delay(2000);
                            child.Invalidate();
                        },
                        null);
                }
            }
        }
    }
}

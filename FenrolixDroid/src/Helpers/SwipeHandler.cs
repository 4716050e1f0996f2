/*
 * Event delegate for swipe gestures, carrying the layout touch event arguments.
 */
namespace Fenrolix.Droid.Helpers
{
    public delegate void SwipeHandler(object sender, LayoutTouchEventArgs args);
}

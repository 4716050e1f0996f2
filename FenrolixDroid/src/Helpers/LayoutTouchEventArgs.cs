/*
 * Event data that carries the swipe direction of a layout touch.
 */
using System;
using Fenrolix.Droid.Enums;

namespace Fenrolix.Droid.Helpers
{
    public class LayoutTouchEventArgs : EventArgs
    {
        public SwipeDirection SwipeDirection { get; set; }
    }
}

/*
 * Horizontal swipe direction, with variants recording which side the swipe started on.
 */
namespace Fenrolix.Droid.Enums
{
    public enum SwipeDirection
    {
        LeftToRight,
        LeftToRightStartedOnLeftSide,
        LeftToRightStartedOnRightSide,

        RightToLeft,
        RightToLeftStartedOnLeftSide,
        RightToLeftStartedOnRightSide
    }
}

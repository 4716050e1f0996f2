using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Fenrolix.Droid.Controls
{
    /// <summary>
    /// The row of overlapping flight type tabs (round trip, multi-city, one way), drawn with the
    /// selected tab on top.
    /// </summary>
    public class OrderLayoutFlight : LinearLayout
    {
        /// <summary>
        /// The tab brought to the front for each draw order: 0 round trip, 1 multi-city, 2 one way.
        /// </summary>
        protected virtual int[] FrontTabIds { get; } =
        {
            Resource.Id.InflinerFormFlight_BtnRoundtrip,
            Resource.Id.InflinerFormFlight_BtnMultiCity,
            Resource.Id.InflinerFormFlight_BtnOneWay
        };

        /// <summary>
        /// Until SetDrawOrder is called no tab is in front and the layout order applies.
        /// </summary>
        private int _order = -1;

        public OrderLayoutFlight(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            ChildrenDrawingOrderEnabled = true;
        }

        public OrderLayoutFlight(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ChildrenDrawingOrderEnabled = true;
        }

        public void SetDrawOrder(int order)
        {
            _order = order;
            Invalidate();
        }

        /// <summary>
        /// Children are drawn in layout order except the front tab, which is drawn last so its
        /// shape overlaps its neighbours; e.g. with children A, B, C and B in front the order is
        /// A, C, B. A front tab that is not a direct child leaves the layout order.
        /// </summary>
        protected override int GetChildDrawingOrder(int childCount, int i)
        {
            var front = FrontChildIndex(childCount);
            if (front < 0 || i < front)
            {
                return i;
            }
            return i == childCount - 1 ? front : i + 1;
        }

        private int FrontChildIndex(int childCount)
        {
            if (_order < 0 || _order >= FrontTabIds.Length)
            {
                return -1;
            }
            for (var index = 0; index < childCount; index++)
            {
                if (GetChildAt(index)?.Id == FrontTabIds[_order])
                {
                    return index;
                }
            }
            return -1;
        }
    }
}

using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Fenrolix.Droid.Controls
{
    /// <summary>
    /// The row of overlapping package type tabs (flight + hotel, flight + hotel + car,
    /// flight + car), drawn with the selected tab on top.
    /// </summary>
    public class OrderLayoutPackage : OrderLayoutFlight
    {
        /// <summary>
        /// The tab brought to the front for each draw order: 0 flight + hotel, 1 flight + hotel +
        /// car, 2 flight + car.
        /// </summary>
        protected override int[] FrontTabIds { get; } =
        {
            Resource.Id.t_package_flight_hotel,
            Resource.Id.t_package_flight_hotel_car,
            Resource.Id.t_package_flight_car
        };

        public OrderLayoutPackage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public OrderLayoutPackage(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

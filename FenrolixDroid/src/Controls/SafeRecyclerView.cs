using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;

namespace Fenrolix.Droid.Controls
{
    /// <summary>
    /// A recycler view whose scroll position can be saved and restored by item index, also while
    /// it has no layout manager or no items.
    /// </summary>
    public class SafeRecyclerView : RecyclerView
    {
        public SafeRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SafeRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The index of the first visible item; 0 when nothing is shown or the layout manager is
        /// not a linear one.
        /// </summary>
        public int CurrentPosition()
        {
            if (!(GetLayoutManager() is LinearLayoutManager layoutManager))
            {
                return 0;
            }
            var position = layoutManager.FindFirstVisibleItemPosition();
            return position < 0 ? 0 : position;
        }

        /// <summary>
        /// Scrolls to a saved index. An index past the end, e.g. after the list got shorter,
        /// scrolls to the last item; an empty list is left as it is.
        /// </summary>
        public void RestorePosition(int position)
        {
            var count = GetAdapter()?.ItemCount ?? 0;
            if (count == 0)
            {
                return;
            }
            ScrollToPosition(Math.Max(0, Math.Min(position, count - 1)));
        }
    }
}

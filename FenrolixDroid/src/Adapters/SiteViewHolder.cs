/*
 * Base view holder whose settable properties each subclass fills from its own layout. The
 * adapter's attach, detach and click code work through this type and use Container without a null
 * check.
 */
using FFImageLoading.Views;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Fenrolix.Droid.Adapters
{
    public class SiteViewHolder : RecyclerView.ViewHolder
    {
        public SiteViewHolder(View itemView) 
            : base(itemView)
        {
        }

        public TextView Caption { get; set; }
        public RelativeLayout Container { get; set; }
        public ImageViewAsync ImageView { get; set; }
        public View Separator { get; set; }
        public ImageView ImgViewArrow { get; set; }
        public ImageView ImgViewArrowRed { get; set; }
    }
}

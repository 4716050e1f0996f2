/*
 * Row view holder for the results layout: it finds the container, caption, async icon view and
 * separator. The two arrow properties inherited from SiteViewHolder stay null, and BindResults
 * never uses them.
 */
using FFImageLoading.Views;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Fenrolix.Droid.Adapters
{
    public class ResultsViewHolder : SiteViewHolder
    {
        public ResultsViewHolder(View itemView) : base(itemView)
        {
            Container = itemView.FindViewById<RelativeLayout>(Resource.Id.rl_item);
            Caption = itemView.FindViewById<TextView>(Resource.Id.tv_item);
            ImageView = itemView.FindViewById<ImageViewAsync>(Resource.Id.imgView);
            Separator = itemView.FindViewById<View>(Resource.Id.separator);
        }
    }
}

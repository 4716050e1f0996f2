/*
 * Row view holder for the search-site dropdown layout. It finds the container under its own id,
 * both arrow icons, the caption and the icon view, but no separator. BindTwoBrowserDropDown
 * switches between the plain and red arrows by visited state.
 */
using FFImageLoading.Views;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Fenrolix.Droid.Adapters
{
    public class SearchSitesViewHolder : SiteViewHolder
    {
        public SearchSitesViewHolder(View itemView) : base(itemView)
        {
            Container = itemView.FindViewById<RelativeLayout>(Resource.Id.rl_item_container);
            ImgViewArrow = itemView.FindViewById<ImageView>(Resource.Id.imgViewArrow);
            ImgViewArrowRed = itemView.FindViewById<ImageView>(Resource.Id.imgViewArrowRed);
            Caption = itemView.FindViewById<TextView>(Resource.Id.tv_item2);
            ImageView = itemView.FindViewById<ImageViewAsync>(Resource.Id.imgView);
        }
    }
}

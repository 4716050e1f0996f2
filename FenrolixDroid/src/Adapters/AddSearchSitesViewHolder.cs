/*
 * Row view holder for the add-site list layout. It looks up the row's container, caption, arrow
 * icon, both separators and async icon view once, so the adapter's bind step can set them without
 * further view lookups.
 */
using FFImageLoading.Views;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Fenrolix.Droid.Adapters
{
    public class AddSearchSitesViewHolder : SiteViewHolder
    {
        public AddSearchSitesViewHolder(View itemView) : base(itemView)
        {
            Container = itemView.FindViewById<RelativeLayout>(Resource.Id.rl_item);
            Caption = itemView.FindViewById<TextView>(Resource.Id.tv_item);
            ImgViewArrow = itemView.FindViewById<ImageView>(Resource.Id.imgViewArrow);
            FiveSeparator = itemView.FindViewById<View>(Resource.Id.fiveSeparator);
            Separator = itemView.FindViewById<View>(Resource.Id.separator);
            ImageView = itemView.FindViewById<ImageViewAsync>(Resource.Id.imgView);
        }

        /// <summary>
        /// Only the add-site layout has this thicker separator. BindAddSites shows it in place of
        /// Separator on the row flagged IsLast, and toggles the two views together.
        /// </summary>
        public View FiveSeparator { get; }
    }
}

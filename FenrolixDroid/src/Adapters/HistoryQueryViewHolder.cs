/*
 * View holder for a history query row that finds the row's container layout and caption text view
 * and stores them in fields inherited from SiteViewHolder.
 */
using Android.Views;
using Android.Widget;

namespace Fenrolix.Droid.Adapters
{
    public class HistoryQueryViewHolder : SiteViewHolder
    {
        public HistoryQueryViewHolder(View itemView) : base(itemView)
        {
            Container =  itemView.FindViewById<RelativeLayout>(Resource.Id.container);
            Caption = itemView.FindViewById<TextView>(Resource.Id.caption);
        }
    }
}

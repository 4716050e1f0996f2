/*
 * One RecyclerView adapter serves four kinds of site list, chosen by the layout resource id given
 * at construction: search-site dropdown rows, add-site rows, history query rows and result rows.
 * Each constructor fills one of three backing lists, and ItemCount counts whichever is non-null.
 * Binding stores the site id, visited flag, form hash and icon URL as tags on the row container.
 * The click handler is attached when a row enters the window and removed when it leaves, and it
 * reads those tags back to raise the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrolix.Droid.Helpers;
using Fenrolix.Helpers;
using Fenrolix.Models.Search;
using Fenrolix.Models.SitesModels;
using Android.Support.V7.Widget;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using Debug = System.Diagnostics.Debug;
using FFImageLoading;

namespace Fenrolix.Droid.Adapters
{
    /// <summary>
    /// Arguments come from the tapped row's tags. History rows always pass false for the visited
    /// flag, and add-site rows always pass 0 for the form hash.
    /// </summary>
    public delegate void SiteIdClicked(int id, bool isVisited, int formHash);
    public delegate void SearchSiteClicked(SearchSite searchSite);

    public class ResultsRecyclerViewAdapter : RecyclerView.Adapter
    {
        private readonly Context _ctx;
        private readonly List<SearchSite> _searchSites;
        /// <summary>
        /// Set to the full settings list on the first FilterSites call, so a later empty filter can
        /// restore it; null until then.
        /// </summary>
        private List<SiteSettings> _originalSettingsSites;
        private List<SiteSettings> _settingsSites;
        private List<Fenrolix.Models.Search.Search> _search;
        /// <summary>
        /// Drives both OnCreateViewHolder and OnBindViewHolder. It must be one of the four handled
        /// layouts, and it must match the list the chosen constructor filled.
        /// </summary>
        private readonly int _resourceId;

        private event SiteIdClicked OnSiteIdClicked;

        public ResultsRecyclerViewAdapter(Context ctx, List<SearchSite> searchSites, SiteIdClicked onSiteIdClicked, int resourceId)
        {
            _ctx = ctx;
            _searchSites = searchSites;
            _resourceId = resourceId;
            OnSiteIdClicked += onSiteIdClicked;
        }

        public ResultsRecyclerViewAdapter(Context ctx, List<Fenrolix.Models.Search.Search> search, SiteIdClicked onSiteIdClicked, int resourceId)
        {
            _ctx = ctx;
            _search = search;
            _resourceId = resourceId;
            OnSiteIdClicked += onSiteIdClicked;
        }

        public ResultsRecyclerViewAdapter(Context ctx, List<SiteSettings> settingsSites, SiteIdClicked onSiteIdClicked, int resourceId)
        {
            _ctx = ctx;
            _settingsSites = settingsSites;
            _resourceId = resourceId;
            OnSiteIdClicked += onSiteIdClicked;
        }

        /// <summary>
        /// Keeps settings sites whose title starts with the text, ignoring case: "bo" keeps
        /// "Booking" but drops "Abo". Null or empty text restores the full list. The view is not
        /// notified here.
        /// </summary>
        public void FilterSites(string text)
        {
            if (_originalSettingsSites == null)
            {
                _originalSettingsSites = _settingsSites;
            }

            if (string.IsNullOrEmpty(text))
            {
                _settingsSites = _originalSettingsSites;
                return;
            }

            text = text.ToLower();
            // Both sides are lowered with the current culture before StartsWith, so the match is
            // case-insensitive only as far as ToLower maps letters.
            _settingsSites = _originalSettingsSites?.Where(o => o.Title.ToLower().StartsWith(text)).ToList();
        }

        /// <summary>
        /// Sets each settings site's visited flag to whether its id is in ids, then refreshes the
        /// whole list. Both lists are updated so the flags are still right when a filter is
        /// cleared. Search sites and history searches are left as they are.
        /// </summary>
        public void UpdateObjectsByRecent(IEnumerable<int> ids)
        {
            _settingsSites?.ForEach(o => o.IsVisited = ids.Contains(o.Id));
            _originalSettingsSites?.ForEach(o => o.IsVisited = ids.Contains(o.Id));
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Checks the lists in a fixed order: search sites, then settings sites, then searches.
        /// Only one is set by any constructor, and the count is 0 if none is set.
        /// </summary>
        public override int ItemCount => _searchSites?.Count ?? _settingsSites?.Count ?? _search?.Count ?? 0;

        /// <summary>
        /// Every row is inflated from the same layout. An unknown layout id is logged and yields a
        /// null holder.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(_resourceId, parent, false);
            RecyclerView.ViewHolder viewHolder;

            switch (_resourceId)
            {
                case Resource.Layout.item_search_sites:
                    viewHolder = new SearchSitesViewHolder(itemView);
                    break;
                case Resource.Layout.item_search_sites_add:
                    viewHolder = new AddSearchSitesViewHolder(itemView);
                    break;
                case Resource.Layout.item_history_query:
                    viewHolder = new HistoryQueryViewHolder(itemView);
                    break;
                case Resource.Layout.item_results:
                    viewHolder = new ResultsViewHolder(itemView);
                    break;
                default:
                    Logger.LogDiagnostic("ResultsRecyclerViewAdapter.OnCreateViewHolder: Unknown Resource.Layout");
                    viewHolder = null;
                    break;
            }

            return viewHolder;
        }

        /// <summary>
        /// The bind method is chosen by layout id, not by holder type. Each bind also type-checks
        /// the holder and returns early on a mismatch.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            switch (_resourceId)
            {
                case Resource.Layout.item_search_sites_add:
                    BindAddSites(holder, position);
                    break;
                case Resource.Layout.item_results:
                    BindResults(holder, position);
                    break;
                case Resource.Layout.item_search_sites:
                    BindTwoBrowserDropDown(holder, position);
                    break;
                case Resource.Layout.item_history_query:
                    BindHistory(holder, position);
                    break;
                default:
                    Logger.LogDiagnostic("ResultsRecyclerViewAdapter.OnBindViewHolder: Unknown Resource.Layout");
                    break;
            }
        }

        /// <summary>
        /// Subscribing here, with the matching unsubscribe on detach, gives each attached row
        /// exactly one click subscription, however often it is rebound.
        /// </summary>
        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            if (!(holder is SiteViewHolder vh))
            {
                return;
            }

            vh.Container.Click += ContainerOnClick;

            // Rows with an icon set tag_icon; the icon is loaded again because detaching cleared
            // the image.
            var icon = vh.Container.GetTag(Resource.Id.tag_icon);
            if (icon != null)
            {
                ImageService.Instance.LoadUrl(icon.ToString())
                    .IntoAsync(vh.ImageView);
            }

            base.OnViewAttachedToWindow(holder);
        }

        /// <summary>
        /// Clears the icon to transparent and removes the click handler, reversing what
        /// OnViewAttachedToWindow added.
        /// </summary>
        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            if (!(holder is SiteViewHolder vh))
            {
                return;
            }

            if (vh.ImageView != null)
            {
                vh.ImageView.SetImageResource(global::Android.Resource.Color.Transparent);
            }

            vh.Container.Click -= ContainerOnClick;

            base.OnViewDetachedFromWindow(holder);
        }

        /// <summary>
        /// Removes the click handler from an add-site row and ignores any other holder type.
        /// </summary>
        private void UnBindAddSites(IDisposable holder)
        {
            if (!(holder is AddSearchSitesViewHolder vh))
            {
                return;
            }

            vh.Container.Click -= ContainerOnClick;
        }

        /// <summary>
        /// Visited sites get a grey caption and the red arrow, and unvisited ones a black caption
        /// and the plain arrow. The icon URL is stored as a tag so OnViewAttachedToWindow can
        /// reload it after a detach.
        /// </summary>
        [System.Security.SecurityCritical]
        private void BindTwoBrowserDropDown(IDisposable holder, int position)
        {
            if (!(holder is SearchSitesViewHolder vh))
            {
                return;
            }

            var site = _searchSites.ElementAtOrDefault(position);
            if (site == null)
            {
                return;
            }

            vh.Container.SetBackgroundColor(Color.White);
            vh.Caption.SetTextColor(site.IsVisited ? Color.Gray : Color.Black);
            vh.Caption.Text = site.Title;

            if (site.IsVisited)
            {
                ViewHelper.VisibilityGone(vh.ImgViewArrow);
                ViewHelper.VisibilityVisible(vh.ImgViewArrowRed);
            }
            else
            {
                ViewHelper.VisibilityVisible(vh.ImgViewArrow);
                ViewHelper.VisibilityGone(vh.ImgViewArrowRed);
            }

            ImageService.Instance.LoadUrl(site.Icon)
                .IntoAsync(vh.ImageView);

            vh.Container.SetTag(Resource.Id.tag_site_id, site.Id);
            vh.Container.SetTag(Resource.Id.tag_site_is_visited, site.IsVisited);
            // The form hash comes from the site's own Search object.
            vh.Container.SetTag(Resource.Id.tag_site_form_hash, site.Search.FormHash);
            vh.Container.SetTag(Resource.Id.tag_icon, site.Icon);
        }

        /// <summary>
        /// Settings rows show the arrow only when visited. The row flagged IsLast swaps the thin
        /// separator for the thicker one. The form hash tag is always 0, which the click callback
        /// passes on unchanged.
        /// </summary>
        private void BindAddSites(IDisposable holder, int position)
        {
            if (!(holder is AddSearchSitesViewHolder vh))
            {
                return;
            }

            var siteSettings = _settingsSites.ElementAtOrDefault(position);
            if (siteSettings == null)
            {
                return;
            }

            vh.Container.SetBackgroundColor(Color.White);
            vh.Caption.SetTextColor(Color.Black);
            vh.Caption.Text = siteSettings.Title;

            // Rows are recycled, so both states are set explicitly, not only the visible one.
            vh.ImgViewArrow.Visibility = siteSettings.IsVisited ? ViewStates.Visible : ViewStates.Gone;

            ImageService.Instance.LoadUrl(siteSettings.Icon)
                .IntoAsync(vh.ImageView);

            if (siteSettings.IsLast)
            {
                vh.Separator.Visibility = ViewStates.Gone;
                vh.FiveSeparator.Visibility = ViewStates.Visible;
            }
            else
            {
                vh.Separator.Visibility = ViewStates.Visible;
                vh.FiveSeparator.Visibility = ViewStates.Gone;
            }

            vh.Container.SetTag(Resource.Id.tag_site_id, siteSettings.Id);
            vh.Container.SetTag(Resource.Id.tag_site_is_visited, siteSettings.IsVisited);
            vh.Container.SetTag(Resource.Id.tag_site_form_hash, 0);
            vh.Container.SetTag(Resource.Id.tag_icon, siteSettings.Icon);
        }

        /// <summary>
        /// Only RelativeLayout senders are handled. The work is posted to the UI synchronization
        /// context: the row flashes blue for 100 ms, returns to white, and after another 100 ms the
        /// callback fires, about 200 ms after the tap.
        /// </summary>
        private void ContainerOnClick(object sender, EventArgs eventArgs)
        {
            if (!(sender is RelativeLayout rl))
            {
                return;
            }

            Application.SynchronizationContext.Post(async _ =>
            {
                rl.SetBackgroundResource(Resource.Color.fenrolix_blue);
                await Task.Delay(100);
                rl.SetBackgroundColor(Color.White);
                await Task.Delay(100);

                // The casts throw if a tag was never set; every row's bind sets all three.
                OnSiteIdClicked?.Invoke((int)rl.GetTag(Resource.Id.tag_site_id),
                    (bool)rl.GetTag(Resource.Id.tag_site_is_visited),
                    (int)rl.GetTag(Resource.Id.tag_site_form_hash));
            }, null);
        }

        /// <summary>
        /// Same tags as the dropdown rows, but no arrow or separator handling, since result rows
        /// show only caption and icon.
        /// </summary>
        private void BindResults(IDisposable holder, int position)
        {
            var site = _searchSites.ElementAtOrDefault(position);
            if (site == null)
            {
                return;
            }

            if (!(holder is ResultsViewHolder vh))
            {
                return;
            }

            vh.Container.SetBackgroundColor(Color.White);
            vh.Caption.SetTextColor(Color.Black);
            vh.Caption.Text = site.Title;

            ImageService.Instance.LoadUrl(site.Icon)
                .IntoAsync(vh.ImageView);

            vh.Container.SetTag(Resource.Id.tag_site_id, site.Id);
            vh.Container.SetTag(Resource.Id.tag_site_is_visited, site.IsVisited);
            vh.Container.SetTag(Resource.Id.tag_site_form_hash, site.Search.FormHash);
            vh.Container.SetTag(Resource.Id.tag_icon, site.Icon);
        }

        /// <summary>
        /// History rows carry no icon, so no tag_icon is set and attaching reloads no image. The
        /// search's Id and FormHash fill the id and hash tags, and visited is always false.
        /// </summary>
        private void BindHistory(IDisposable holder, int position)
        {
            var search = _search.ElementAtOrDefault(position);
            if (search == null)
            {
                return;
            }

            if (!(holder is HistoryQueryViewHolder vh))
            {
                return;
            }

            vh.Container.SetBackgroundColor(Color.White);
            vh.Caption.SetTextColor(Color.Black);
            vh.Caption.Text = search.Name;

            vh.Container.SetTag(Resource.Id.tag_site_id, search.Id);
            vh.Container.SetTag(Resource.Id.tag_site_is_visited, false);
            vh.Container.SetTag(Resource.Id.tag_site_form_hash, search.FormHash);
        }
    }
}

using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Fenrolix.Droid.Controls
{
    /// <summary>
    /// An auto-complete field that filters only once typing has paused, shows a loading indicator
    /// from the first keystroke until the results are in, and can be told not to filter while its
    /// text is set in code.
    /// </summary>
    public class DelayAutoCompleteTextView : AutoCompleteTextView
    {
        /// <summary>
        /// Typing pause after which the filter runs, e.g. "lon" typed within 300 ms filters once
        /// for "lon" and not for "l" and "lo".
        /// </summary>
        private const int AutoCompleteDelay = 750;

        private ProgressBar _loadingIndicator;

        /// <summary>
        /// Counts filter requests; a delayed request runs only if no later one came in meanwhile.
        /// </summary>
        private int _filterRequest;

        /// <summary>
        /// The ObjectsHash of the result set the drop-down shows.
        /// </summary>
        private int _shownObjectsHash;

        public DelayAutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DelayAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// While set, text changes start no filtering and cancel a pending one.
        /// </summary>
        public bool FilteringDisabled { get; set; }

        /// <summary>
        /// Hash of the adapter's current result set (0 for none), written by the adapter when the
        /// filter publishes.
        /// </summary>
        public int ObjectsHash { get; set; }

        public void SetLoadingIndicator(ProgressBar progressBar)
        {
            _loadingIndicator = progressBar;
        }

        protected override void PerformFiltering(ICharSequence text, int keyCode)
        {
            var request = ++_filterRequest;
            if (FilteringDisabled)
            {
                SwitchLoadingIndicator(false);
                return;
            }
            SwitchLoadingIndicator(true);
            Application.SynchronizationContext.Post(async _ =>
            {
                await Task.Delay(AutoCompleteDelay);
                if (request != _filterRequest)
                {
                    return;
                }
                base.PerformFiltering(text, keyCode);
            }, null);
        }

        public override void OnFilterComplete(int count)
        {
            SwitchLoadingIndicator(false);
            // The same results as the open drop-down already shows leave it as it is.
            if (count > 0 && IsPopupShowing && ObjectsHash == _shownObjectsHash)
            {
                return;
            }
            _shownObjectsHash = ObjectsHash;
            base.OnFilterComplete(count);
        }

        private void SwitchLoadingIndicator(bool visible)
        {
            if (_loadingIndicator == null)
            {
                return;
            }
            _loadingIndicator.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}

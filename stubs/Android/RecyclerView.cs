// Stand-in for Android.Support.V7.Widget (the support library's RecyclerView, Xamarin.Android.Support.v7.RecyclerView),
// part of the device stand-in (stubs/Android): no registry here serves the Android support libraries. The recycler
// view, its adapter, view holder and linear layout manager, with only the members the app's code uses. On the UI
// thread after SetAdapter or NotifyDataSetChanged, every item gets a holder (OnCreateViewHolder, OnBindViewHolder)
// whose view becomes a child, attached (OnViewAttachedToWindow) and later detached; there is no scrolling.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        private readonly List<(Adapter Adapter, ViewHolder Holder)> _attached = new List<(Adapter, ViewHolder)>();
        private Adapter _adapter;
        private LayoutManager _layoutManager;
        private bool _layoutPosted;

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RecyclerView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public bool HasFixedSize { get; set; }

        public virtual void SetAdapter(Adapter adapter)
        {
            _adapter?.Views.Remove(this);
            _adapter = adapter;
            _adapter?.Views.Add(this);
            RequestItems();
        }

        public Adapter GetAdapter() => _adapter;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            _layoutManager = layout;
            if (layout != null) layout.RecyclerView = this;
        }

        public LayoutManager GetLayoutManager() => _layoutManager;
        public virtual void ScrollToPosition(int position) { }

        /// <summary>Rebuilds the items on the UI thread (once for several requests).</summary>
        internal void RequestItems()
        {
            if (_layoutPosted) return;
            _layoutPosted = true;
            UiPost(BuildItems);
        }

        private void BuildItems()
        {
            _layoutPosted = false;
            foreach (var (adapter, holder) in _attached) adapter.OnViewDetachedFromWindow(holder);
            _attached.Clear();
            RemoveAllViews();
            var current = _adapter;
            if (current == null) return;
            for (var position = 0; position < current.ItemCount; position++)
            {
                var holder = current.OnCreateViewHolder(this, 0) ?? throw new Java.Lang.RuntimeException("The adapter's OnCreateViewHolder returned no view holder");
                holder.Position = position;
                current.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
                _attached.Add((current, holder));
                current.OnViewAttachedToWindow(holder);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal List<RecyclerView> Views { get; } = new List<RecyclerView>();

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
            public void NotifyDataSetChanged() => Views.ForEach(v => v.RequestItems());
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            public View ItemView { get; }
            public int AdapterPosition => Position;
            internal int Position { get; set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }

        /// <summary>The first item (nothing scrolls), or -1 without items.</summary>
        public virtual int FindFirstVisibleItemPosition() => RecyclerView?.ChildCount > 0 ? 0 : -1;
    }
}

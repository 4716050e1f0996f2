// Stand-in for Android.Support.V7.Widget (the support library's RecyclerView, Xamarin.Android.Support.v7.RecyclerView),
// part of the device stand-in (stubs/Android): no registry here serves the Android support libraries. The recycler
// view, its adapter, view holder and linear layout manager, with only the members the app's code uses.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        private Adapter _adapter;
        private LayoutManager _layoutManager;

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RecyclerView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public bool HasFixedSize { get; set; }

        public virtual void SetAdapter(Adapter adapter) => _adapter = adapter;
        public Adapter GetAdapter() => _adapter;
        public virtual void SetLayoutManager(LayoutManager layout) => _layoutManager = layout;
        public LayoutManager GetLayoutManager() => _layoutManager;
        public virtual void ScrollToPosition(int position) { }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
            public void NotifyDataSetChanged() { }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { }
        }

        public abstract class LayoutManager : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }

        public virtual int FindFirstVisibleItemPosition() => 0;
    }
}

// Stand-in for Android.Views, Android.Views.Animations and Android.Views.InputMethods (Mono.Android), part of the
// device stand-in (stubs/Android): no registry here serves Mono.Android. Views, view groups and their layout
// parameters, touch events, the window, animations and the input method manager, with only the members the app's
// code uses (the layout inflater is in Inflater.cs). The view tree keeps its children, finds views by id, raises
// click, touch, focus and global-layout events on the UI thread, and is printed as text by ViewDump. There is no
// measuring or drawing: sizes and positions stay 0.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { Center = 17, Bottom = 80 }

    public enum MotionEventActions { Down = 0, Up = 1 }

    public enum FocusSearchDirection { Down = 130 }

    public enum WindowFeatures { NoTitle = 1 }

    [Flags]
    public enum WindowManagerFlags { NotTouchable = 16, TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = int.MinValue }

    public interface IViewParent : IJavaObject { }

    public interface IViewManager : IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private static readonly object LayoutGate = new object();
        private static readonly HashSet<View> LayoutRequests = new HashSet<View>();
        private static View _focused;

        private readonly Dictionary<int, Java.Lang.Object> _tags = new Dictionary<int, Java.Lang.Object>();
        private EventHandler _click;
        private EventHandler<TouchEventArgs> _touch;

        public View(Context context) { Context = context; }

        /// <summary>Takes id, visibility and enabled from the layout XML's attributes.</summary>
        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (!(attrs is XmlAttributes xml)) return;
            Id = xml.Id;
            Visibility = xml.Visibility;
            Enabled = xml.Bool("enabled") ?? true;
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        protected View(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>Subscribing makes the view clickable, as setting a click listener does.</summary>
        public event EventHandler Click
        {
            add { _click += value; Clickable = true; }
            remove { _click -= value; }
        }

        public event EventHandler<TouchEventArgs> Touch
        {
            add => _touch += value;
            remove => _touch -= value;
        }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public Context Context { get; }
        public virtual int Id { get; set; } = NoId;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Clickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual Drawable Background { get; set; }
        public virtual float Alpha { get; set; } = 1f;
        public int Width { get; }
        public int Height { get; }
        public int MeasuredWidth { get; }
        public int MeasuredHeight { get; }
        public IViewParent Parent { get; internal set; }
        public Android.OS.IBinder WindowToken { get; }
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
        public bool IsFocused => _focused == this;
        /// <summary>The resource of the background set by SetBackgroundResource (0 for none).</summary>
        internal int BackgroundResource { get; private set; }
        /// <summary>True when a click or touch handler is subscribed.</summary>
        internal bool HasHandlers => _click != null || _touch != null;

        public View FindViewById(int id) => id == NoId || id == 0 ? null : FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        public void SetId(int id) => Id = id;
        public Java.Lang.Object GetTag(int key) => _tags.TryGetValue(key, out var tag) ? tag : null;
        public void SetTag(int key, Java.Lang.Object tag) => _tags[key] = tag;
        public virtual void SetBackgroundColor(Color color) { }
        public virtual void SetBackgroundResource(int resid) => BackgroundResource = resid;
        public virtual void SetPadding(int left, int top, int right, int bottom) { }
        public void GetLocationInWindow(int[] location) { }
        public void Invalidate() { }

        /// <summary>Runs the action on the UI thread, after the work queued before it.</summary>
        public bool Post(Action action)
        {
            UiPost(action);
            return true;
        }

        /// <summary>Calls the click handlers; a disabled view or one without handlers does nothing.</summary>
        public virtual bool PerformClick()
        {
            var click = _click;
            if (!Enabled || click == null) return false;
            click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Gives this view the focus of its window, taking it from the view that had it (EditTexts are focusable).</summary>
        public bool RequestFocus()
        {
            if (!Focusable || !Enabled || Visibility != ViewStates.Visible) return false;
            if (_focused == this) return true;
            var old = _focused;
            _focused = this;
            if (old != null && old.Root == Root) old.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            if (Context is Activity activity) activity.CurrentFocus = this;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public virtual void ClearFocus()
        {
            if (_focused != this) return;
            _focused = null;
            if (Context is Activity activity && activity.CurrentFocus == this) activity.CurrentFocus = null;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        /// <summary>Touch handlers first (a handler that leaves Handled set consumes the event), then the view's own handling.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var touch = _touch;
            if (Enabled && touch != null)
            {
                var args = new TouchEventArgs(true, e);
                touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>A clickable view consumes touches and is clicked when the finger lifts.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable) return false;
            if (e.Action == MotionEventActions.Up) PerformClick();
            return true;
        }

        /// <summary>Animations end at once: the listener hears start and end on the UI thread.</summary>
        public void StartAnimation(Animations.Animation animation)
        {
            var listener = animation?.Listener;
            if (listener == null) return;
            UiPost(() =>
            {
                listener.OnAnimationStart(animation);
                listener.OnAnimationEnd(animation);
            });
        }

        /// <summary>The top of the tree this view is in.</summary>
        internal View Root
        {
            get
            {
                var view = this;
                while (view.Parent is View parent) view = parent;
                return view;
            }
        }

        /// <summary>This view and every view below it.</summary>
        internal virtual IEnumerable<View> Tree() { yield return this; }

        /// <summary>The view (or one below it) leaves its tree: it loses the focus without notice.</summary>
        internal static void Detached(View view)
        {
            var focused = _focused;
            if (focused == null || !view.Tree().Contains(focused)) return;
            _focused = null;
            if (focused.Context is Activity activity && activity.CurrentFocus == focused) activity.CurrentFocus = null;
        }

        /// <summary>Asks for a layout pass of the view's tree: its views' GlobalLayout listeners run once on the UI thread.</summary>
        internal void RequestLayoutPass()
        {
            lock (LayoutGate)
            {
                var posted = LayoutRequests.Count > 0;
                LayoutRequests.Add(this);
                if (posted) return;
            }
            UiPost(() =>
            {
                List<View> roots;
                lock (LayoutGate)
                {
                    roots = LayoutRequests.Select(v => v.Root).Distinct().ToList();
                    LayoutRequests.Clear();
                }
                foreach (var view in roots.SelectMany(r => r.Tree()).ToList()) view.ViewTreeObserver.RaiseGlobalLayout();
            });
        }

        /// <summary>Posts to the UI thread once the device runs; before that, runs at once.</summary>
        internal static void UiPost(Action action)
        {
            if (Application.SynchronizationContext == null) action();
            else Device.Post(action);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View, IViewParent, IViewManager
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ViewGroup(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        protected bool ChildrenDrawingOrderEnabled { get; set; }
        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
        protected virtual int GetChildDrawingOrder(int childCount, int i) => i;

        /// <summary>Adds the child with the layout parameters it has, or this group's default ones.</summary>
        public virtual void AddView(View child) => AddView(child, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        /// <summary>Adds the child; parameters of another layout's kind are turned into this layout's kind.</summary>
        public virtual void AddView(View child, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.RuntimeException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.LayoutParameters = CheckLayoutParams(@params ?? GenerateDefaultLayoutParams());
            _children.Add(child);
            child.Parent = this;
            RequestLayoutPass();
        }

        public virtual void RemoveView(View view)
        {
            if (!_children.Remove(view)) return;
            Detached(view);
            view.Parent = null;
            RequestLayoutPass();
        }

        public virtual void RemoveViewAt(int index) => RemoveView(GetChildAt(index));

        public virtual void RemoveAllViews()
        {
            while (_children.Count > 0)
            {
                RemoveViewAt(0);
            }
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        internal override IEnumerable<View> Tree() => new View[] { this }.Concat(_children.ToList().SelectMany(c => c.Tree()));

        /// <summary>The parameters a child gets when it comes without any.</summary>
        internal virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        /// <summary>Parameters of this layout's kind made from the given ones (the same object if already of that kind).</summary>
        internal virtual LayoutParams CheckLayoutParams(LayoutParams p) => p;

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            /// <summary>Copies size and, from margin parameters, the margins.</summary>
            internal MarginLayoutParams(LayoutParams source) : base(source.Width, source.Height)
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;

        internal void RaiseGlobalLayout() => GlobalLayout?.Invoke(this, EventArgs.Empty);
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private float _x;
        private float _y;

        private MotionEvent() { }

        public MotionEventActions Action { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }

        public float GetX() => _x;
        public float GetY() => _y;

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action, _x = x, _y = y, RawX = x, RawY = y };
        }
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        public static int TapTimeout { get; } = 100;
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }

        public GravityFlags Gravity { get; set; }
        public int Y { get; set; }
        public WindowManagerFlags Flags { get; set; }
    }

    public class Window : Java.Lang.Object
    {
        private View _decorView;

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        /// <summary>The root of the window's views: the content view of the activity or dialog this window belongs to.</summary>
        public View DecorView
        {
            get
            {
                if (_decorView != null) return _decorView;
                lock (Device.Activities)
                {
                    var activity = Device.Activities.FirstOrDefault(a => a.Window == this);
                    if (activity != null) return activity.ContentView;
                }
                lock (Device.Dialogs) return Device.Dialogs.FirstOrDefault(d => d.Window == this)?.ContentView;
            }
            internal set => _decorView = value;
        }

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);
        public void SetStatusBarColor(Color color) { }
    }

    /// <summary>The host's view of the screen (not an Android type): prints a view tree as text and touches it as a finger would.</summary>
    public static class ViewDump
    {
        /// <summary>The visible views, one per line, indented by depth: type, id name, text, state. Android layouts without id or handlers are left out (their children are shown).</summary>
        public static string Text(View root)
        {
            var text = new StringBuilder();
            Write(text, root, 0, null);
            return text.ToString();
        }

        /// <summary>A tap on the view: a touch down and up, delivered to the view or, if it does not take touches, to the nearest parent that does.</summary>
        public static bool Tap(View view)
        {
            var time = Environment.TickCount64;
            for (var target = view; target != null; target = target.Parent as View)
            {
                if (!target.DispatchTouchEvent(MotionEvent.Obtain(time, time, MotionEventActions.Down, 0, 0, 0))) continue;
                target.DispatchTouchEvent(MotionEvent.Obtain(time, time, MotionEventActions.Up, 0, 0, 0));
                return true;
            }
            return false;
        }

        private static void Write(StringBuilder text, View view, int depth, string prefix)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return;
            var shown = prefix != null || !(view is ViewGroup) || view.Id != View.NoId || view.HasHandlers || IsWidget(view) || !view.GetType().Namespace.StartsWith("Android.");
            if (shown)
            {
                text.Append(' ', depth * 2).Append(prefix).AppendLine(Describe(view));
                depth++;
            }
            if (view is ViewGroup group)
            {
                var numbered = view is Android.Support.V7.Widget.RecyclerView;
                for (var i = 0; i < group.ChildCount; i++) Write(text, group.GetChildAt(i), depth, numbered ? "#" + i + " " : null);
            }
            if (view is Android.Widget.AutoCompleteTextView auto && auto.IsPopupShowing)
            {
                var items = auto.DropDownViews;
                for (var i = 0; i < items.Count; i++)
                {
                    var texts = items[i].Tree().OfType<Android.Widget.TextView>().Where(t => t.Visibility == ViewStates.Visible && !string.IsNullOrEmpty(t.Text)).Select(t => t.Text);
                    text.Append(' ', depth * 2).Append("- ").Append(i).Append(": ").AppendLine(string.Join(" | ", texts));
                }
            }
        }

        private static bool IsWidget(View view) => view is Android.Widget.AdapterView || view is Android.Widget.DatePicker || view is Android.Webkit.WebView || view is Android.Support.V7.Widget.RecyclerView;

        private static string Describe(View view)
        {
            var parts = new List<string> { view.GetType().Name };
            var name = view.Id == View.NoId ? null : Device.ResourceName("id", view.Id);
            if (name != null) parts.Add(name);
            switch (view)
            {
                case Android.Widget.TextView t:
                    if (!string.IsNullOrEmpty(t.Text)) parts.Add("\"" + t.Text + "\"");
                    else if (!string.IsNullOrEmpty(t.Hint)) parts.Add("hint=\"" + t.Hint + "\"");
                    if (t is Android.Widget.CompoundButton c) parts.Add(c.Checked ? "[x]" : "[ ]");
                    if (t is Android.Widget.AutoCompleteTextView a && a.IsPopupShowing) parts.Add("drop-down:");
                    break;
                case Android.Widget.DatePicker date:
                    parts.Add($"date={date.Year:D4}-{date.Month + 1:D2}-{date.DayOfMonth:D2}");
                    break;
                case Android.Widget.AdapterView list:
                    parts.Add("selected=" + list.SelectedItemPosition);
                    break;
                case Android.Webkit.WebView web:
                    parts.Add("url=" + web.Url);
                    break;
                case Android.Widget.ImageView image when image.Source != null:
                    parts.Add("image=" + image.Source);
                    break;
            }
            if (!view.Enabled) parts.Add("disabled");
            else if (view.HasHandlers) parts.Add("(tap)");
            if (view.IsFocused) parts.Add("(focused)");
            return string.Join(" ", parts);
        }
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : IJavaObject { }

    public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { }

    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public IInterpolator Interpolator { get; set; }
        internal IAnimationListener Listener { get; private set; }

        public void SetAnimationListener(IAnimationListener listener) => Listener = listener;

        public interface IAnimationListener : IJavaObject
        {
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
            void OnAnimationStart(Animation animation);
        }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { }
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha) { }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags { Forced = 2 }

    [Flags]
    public enum HideSoftInputFlags { None = 0 }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
        public bool ShowSoftInput(View view, ShowFlags flags) => false;
    }
}

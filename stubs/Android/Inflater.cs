// Stand-in for Android.Views.LayoutInflater (Mono.Android) and the attribute sets it hands to views, part of the
// device stand-in (stubs/Android): no registry here serves Mono.Android. Inflates the app's layouts from
// Resources/layout/<name>.xml next to the app (the name of a layout id comes from the app's Resource class):
// each element creates the view class it names (plain names from Android.Widget, Android.Views or Android.Webkit,
// dotted names as full C# type names, the app's own controls included) through its (Context, IAttributeSet)
// constructor, which reads the element's attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly Dictionary<int, XElement> Layouts = new Dictionary<int, XElement>();
        private static readonly Dictionary<string, ConstructorInfo> Constructors = new Dictionary<string, ConstructorInfo>();

        protected LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>Creates the layout's views; attached to root (and root returned) when asked, else the layout's own root with root's kind of layout parameters.</summary>
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = Layout(resource);
            var view = Create(element);
            if (root != null)
            {
                var layoutParams = ParamsOf(element);
                if (attachToRoot)
                {
                    root.AddView(view, layoutParams);
                    return root;
                }
                view.LayoutParameters = root.CheckLayoutParams(layoutParams);
            }
            return view;
        }

        private static XElement Layout(int resource)
        {
            lock (Layouts)
            {
                if (Layouts.TryGetValue(resource, out var cached)) return cached;
                var name = Device.ResourceName("layout", resource);
                var path = name == null ? null : Path.Combine(Device.ResourcesDir, "layout", name + ".xml");
                if (path == null || !File.Exists(path))
                {
                    throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x") + (name == null ? "" : " (layout/" + name + ")"));
                }
                var element = XDocument.Load(path).Root;
                Layouts[resource] = element;
                return element;
            }
        }

        private View Create(XElement element)
        {
            var view = (View)Invoke(Constructor(element.Name.LocalName), Context, new XmlAttributes(element));
            if (view is ViewGroup group)
            {
                foreach (var child in element.Elements())
                {
                    group.AddView(Create(child), ParamsOf(child));
                }
            }
            return view;
        }

        private static object Invoke(ConstructorInfo constructor, params object[] args)
        {
            try
            {
                return constructor.Invoke(args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static ConstructorInfo Constructor(string name)
        {
            lock (Constructors)
            {
                if (Constructors.TryGetValue(name, out var cached)) return cached;
                var assembly = typeof(View).Assembly;
                var candidates = name.Contains('.') ? new[] { name } : new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name };
                var type = candidates.Select(c => assembly.GetType(c)).FirstOrDefault(t => t != null && typeof(View).IsAssignableFrom(t));
                var constructor = type?.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                if (constructor == null)
                {
                    throw new Java.Lang.RuntimeException("Error inflating class " + name + ": no view class with a (Context, IAttributeSet) constructor");
                }
                Constructors[name] = constructor;
                return constructor;
            }
        }

        private static ViewGroup.LayoutParams ParamsOf(XElement element)
        {
            var attributes = new XmlAttributes(element);
            return new ViewGroup.LayoutParams(attributes.Dimension("layout_width"), attributes.Dimension("layout_height"));
        }
    }

    /// <summary>The attributes of one layout element, as the view's constructor reads them.</summary>
    internal sealed class XmlAttributes : IAttributeSet
    {
        private const string AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly XElement _element;

        public XmlAttributes(XElement element) { _element = element; }

        /// <summary>The attribute's raw value (null namespace: an attribute without a prefix), or null.</summary>
        public string GetAttributeValue(string namespaceUri, string name) => _element.Attribute(XName.Get(name, namespaceUri ?? ""))?.Value;

        public string this[string name] => GetAttributeValue(AndroidNs, name);

        /// <summary>android:id as the app's id constant ("@+id/name" or "@id/name").</summary>
        public int Id
        {
            get
            {
                var value = this["id"];
                var slash = value?.IndexOf('/') ?? -1;
                if (slash < 0) return View.NoId;
                var id = Device.ResourceId("id", value.Substring(slash + 1));
                return id == 0 ? View.NoId : id;
            }
        }

        public ViewStates Visibility => this["visibility"] switch
        {
            "invisible" => ViewStates.Invisible,
            "gone" => ViewStates.Gone,
            _ => ViewStates.Visible,
        };

        public bool? Bool(string name) => this[name] switch
        {
            "true" => true,
            "false" => false,
            _ => (bool?)null,
        };

        /// <summary>A size: match_parent/fill_parent, wrap_content, or a number of px, dp or sp (dp and sp at the device's density).</summary>
        public int Dimension(string name)
        {
            var value = this[name];
            switch (value)
            {
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
            }
            var unit = new[] { "dip", "dp", "sp", "px" }.FirstOrDefault(value.EndsWith) ?? "";
            if (!float.TryParse(value.Substring(0, value.Length - unit.Length), NumberStyles.Float, CultureInfo.InvariantCulture, out var size)) return ViewGroup.LayoutParams.WrapContent;
            return (int)Math.Round(unit == "px" ? size : size * Device.Density);
        }
    }
}

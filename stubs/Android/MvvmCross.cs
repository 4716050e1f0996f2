// Stand-in for MvvmCross 6's Android platform and data binding (MvvmCross.Platforms.Android, MvvmCross.Binding,
// MvvmCross.Droid.Support.V4 and MvvmCross.Droid.Support.V7.AppCompat), part of the device stand-in (stubs/Android):
// no registry here serves MvvmCross. The core of MvvmCross (IoC, view models, navigation) is stubs/Libraries/MvvmCross.cs.
// Here: the setup and its base for the app's Setup, the application base that registers it, the splash screen,
// the presenter that places views by their presentation attributes, BindingInflate and binding sets that keep a
// view's property and a view model's property in step.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Base;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Core
{
    /// <summary>
    /// The base of the app's Setup, which starts MvvmCross: the type the application registers is created and run
    /// once per process.
    /// </summary>
    public abstract class MvxSetup
    {
        private static Func<MvxSetup> _factory;

        public static MvxSetup Instance { get; private set; }

        /// <summary>The process is gone: the next EnsureInitialized runs the setup again.</summary>
        internal static void Reset() => Instance = null;

        public static void RegisterSetupType<TMvxSetup>() where TMvxSetup : MvxSetup, new() => _factory = () => new TMvxSetup();

        /// <summary>
        /// Runs the registered setup unless it has run already.
        /// </summary>
        public static MvxSetup EnsureInitialized(object platformContext)
        {
            lock (typeof(MvxSetup))
            {
                if (Instance == null)
                {
                    var setup = (_factory ?? throw new InvalidOperationException("No setup type registered"))();
                    setup.Initialize(platformContext);
                    Instance = setup;
                }
                return Instance;
            }
        }

        public MvxApplication App { get; private set; }

        protected virtual void Initialize(object platformContext)
        {
            InitializeFirstChance();
            App = CreateApp();
            App.Initialize();
            InitializeLastChance();
        }

        protected abstract MvxApplication CreateApp();

        protected virtual void InitializeFirstChance()
        {
        }

        protected virtual void InitializeLastChance()
        {
        }
    }
}

namespace MvvmCross.Logging
{
    // Imported by the app; none of its types is used.
}

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    /// <summary>
    /// The activity on top of the device's back stack.
    /// </summary>
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public Activity Activity => Device.Top;
    }

    /// <summary>
    /// Runs work on the UI thread: at once when called there, else posted to it.
    /// </summary>
    public class MvxAndroidMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        public static void OnUiThread(Action action)
        {
            if (Device.IsUiThread)
                action();
            else
                Device.Post(action);
        }

        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            OnUiThread(action);
            return true;
        }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    /// <summary>
    /// The Android setup: the main-thread dispatcher, the current top activity, the views container and the
    /// presenter, registered before the app's own services and the core App's Initialize.
    /// </summary>
    public abstract class MvxAndroidSetup : MvvmCross.Core.MvxSetup
    {
        public Context ApplicationContext { get; private set; }

        public MvxAndroidViewsContainer ViewsContainer { get; private set; }

        protected override void Initialize(object platformContext)
        {
            ApplicationContext = (Context)platformContext;
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new MvxAndroidMainThreadDispatcher());
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
            ViewsContainer = CreateViewsContainer(ApplicationContext);
            Mvx.RegisterSingleton(ViewsContainer);
            Mvx.RegisterSingleton(CreateViewPresenter());
            Mvx.LazyConstructAndRegisterSingleton<MvvmCross.Navigation.IMvxNavigationService, MvvmCross.Navigation.MvxNavigationService>();
            base.Initialize(platformContext);
        }

        protected virtual MvxAndroidViewsContainer CreateViewsContainer(Context applicationContext) => new MvxAndroidViewsContainer(applicationContext);

        protected abstract IMvxViewPresenter CreateViewPresenter();

        /// <summary>
        /// Runs the registered setup with the application's context, once.
        /// </summary>
        public static void EnsureInitialized(Context applicationContext) => MvvmCross.Core.MvxSetup.EnsureInitialized(applicationContext);
    }

    public abstract class MvxAndroidSetup<TApplication> : MvxAndroidSetup where TApplication : MvxApplication, new()
    {
        protected override MvxApplication CreateApp() => new TApplication();
    }
}

namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        OneWay,
        TwoWay
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }

        void RegisterBinding(IMvxUpdateableBinding binding);

        void ClearAllBindings();
    }

    public interface IMvxUpdateableBinding : IDisposable
    {
        object DataContext { set; }
    }

    /// <summary>
    /// The bindings of one owner; a new data context is handed to each of them.
    /// </summary>
    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<IMvxUpdateableBinding> _bindings = new List<IMvxUpdateableBinding>();
        private object _dataContext;

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                foreach (var binding in _bindings.ToList())
                    binding.DataContext = value;
            }
        }

        public void RegisterBinding(IMvxUpdateableBinding binding)
        {
            _bindings.Add(binding);
            binding.DataContext = _dataContext;
        }

        public void ClearAllBindings()
        {
            foreach (var binding in _bindings)
                binding.Dispose();
            _bindings.Clear();
        }
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget self)
            where TOwningTarget : class, IMvxBindingContextOwner =>
            new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>(self);
    }

    /// <summary>
    /// The bindings described for one owner (a fragment), from its views to its view model; Apply makes them.
    /// </summary>
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly List<IMvxFluentBindingDescription> _descriptions = new List<IMvxFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwningTarget bindingContextOwner)
        {
            BindingContextOwner = bindingContextOwner;
        }

        public TOwningTarget BindingContextOwner { get; }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget);
            _descriptions.Add(description);
            return description;
        }

        /// <summary>
        /// Binds each described view (a missing view, null, is skipped) to the owner's data context.
        /// </summary>
        public void Apply()
        {
            foreach (var description in _descriptions.Where(d => d.Target != null))
                BindingContextOwner.BindingContext.RegisterBinding(
                    new MvxPropertyBinding(description.Target, description.TargetPropertyName, description.SourcePropertyPath, description.BindingMode));
            _descriptions.Clear();
        }
    }

    public interface IMvxFluentBindingDescription
    {
        object Target { get; }

        string TargetPropertyName { get; }

        string SourcePropertyPath { get; }

        MvxBindingMode BindingMode { get; }
    }

    /// <summary>
    /// One binding: a property of a view (For) to a property of the view model (To), in a mode.
    /// </summary>
    public class MvxFluentBindingDescription<TTarget, TSource> : IMvxFluentBindingDescription where TTarget : class
    {
        public MvxFluentBindingDescription(TTarget target)
        {
            Target = target;
        }

        public TTarget Target { get; }

        object IMvxFluentBindingDescription.Target => Target;

        public string TargetPropertyName { get; private set; }

        public string SourcePropertyPath { get; private set; }

        public MvxBindingMode BindingMode { get; private set; }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            TargetPropertyName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty) =>
            For(MemberName(targetProperty));

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            SourcePropertyPath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty) =>
            To(MemberName(sourceProperty));

        public MvxFluentBindingDescription<TTarget, TSource> Mode(MvxBindingMode mode)
        {
            BindingMode = mode;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneWay() => Mode(MvxBindingMode.OneWay);

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() => Mode(MvxBindingMode.TwoWay);

        /// <summary>
        /// The property a lambda such as v => v.Text names; a value-typed property comes boxed in a Convert.
        /// </summary>
        private static string MemberName(LambdaExpression property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }

    /// <summary>
    /// Keeps a view's property equal to a view model's property: set from the source now and on each of its
    /// PropertyChanged (on the UI thread); two-way (the default for Text and Checked) also writes the view's
    /// changes (TextChanged, CheckedChange) back to the source.
    /// </summary>
    public sealed class MvxPropertyBinding : IMvxUpdateableBinding
    {
        private readonly object _target;
        private readonly PropertyInfo _targetProperty;
        private readonly string _sourcePath;
        private readonly bool _twoWay;
        private object _source;
        private PropertyInfo _sourceProperty;
        private bool _updatingTarget;

        public MvxPropertyBinding(object target, string targetPropertyName, string sourcePath, MvxBindingMode mode)
        {
            _target = target;
            _targetProperty = MvxReflection.FindProperty(target.GetType(), targetPropertyName)
                ?? throw new ArgumentException($"{target.GetType().Name} has no property {targetPropertyName}");
            _sourcePath = sourcePath;
            _twoWay = mode == MvxBindingMode.TwoWay || (mode == MvxBindingMode.Default && (targetPropertyName == "Text" || targetPropertyName == "Checked"));
            if (!_twoWay)
                return;
            if (target is TextView textView && targetPropertyName == "Text")
                textView.TextChanged += OnTargetChanged;
            else if (target is CompoundButton button && targetPropertyName == "Checked")
                button.CheckedChange += OnTargetChanged;
        }

        public object DataContext
        {
            set
            {
                if (_source is INotifyPropertyChanged old)
                    old.PropertyChanged -= OnSourcePropertyChanged;
                _source = value;
                _sourceProperty = value == null ? null : MvxReflection.FindProperty(value.GetType(), _sourcePath);
                if (_source is INotifyPropertyChanged current)
                    current.PropertyChanged += OnSourcePropertyChanged;
                MvxAndroidMainThreadDispatcher.OnUiThread(UpdateTarget);
            }
        }

        public void Dispose()
        {
            DataContext = null;
            if (_target is TextView textView)
                textView.TextChanged -= OnTargetChanged;
            if (_target is CompoundButton button)
                button.CheckedChange -= OnTargetChanged;
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _sourcePath)
                MvxAndroidMainThreadDispatcher.OnUiThread(UpdateTarget);
        }

        private void UpdateTarget()
        {
            if (_sourceProperty == null)
                return;
            var value = MvxReflection.Convert(_sourceProperty.GetValue(_source), _targetProperty.PropertyType);
            if (Equals(_targetProperty.GetValue(_target), value))
                return;
            _updatingTarget = true;
            try
            {
                _targetProperty.SetValue(_target, value);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void OnTargetChanged(object sender, EventArgs e)
        {
            if (_updatingTarget || _sourceProperty == null || !_sourceProperty.CanWrite)
                return;
            var value = MvxReflection.Convert(_targetProperty.GetValue(_target), _sourceProperty.PropertyType);
            if (!Equals(_sourceProperty.GetValue(_source), value))
                _sourceProperty.SetValue(_source, value);
        }
    }

    internal static class MvxReflection
    {
        /// <summary>
        /// The most derived public instance property of that name (a "new" property hides the base one).
        /// </summary>
        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }

        public static object Convert(object value, Type type)
        {
            if (type == typeof(string))
                return value?.ToString();
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContextOwner : IMvxBindingContextOwner
    {
    }

    /// <summary>
    /// A binding context that also keeps the layout inflater its owner was given.
    /// </summary>
    public class MvxAndroidBindingContext : MvxBindingContext
    {
        public LayoutInflater LayoutInflater { get; set; }
    }

    public static class MvxAndroidBindingContextOwnerExtensions
    {
        /// <summary>
        /// Inflates the layout resourceId with the owner's layout inflater (that of its activity when it kept
        /// none), attached to viewGroup when one is given.
        /// </summary>
        public static View BindingInflate(this IMvxAndroidBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            var inflater = (owner.BindingContext as MvxAndroidBindingContext)?.LayoutInflater
                ?? LayoutInflater.From(owner as Context ?? (owner as global::Android.Support.V4.App.Fragment)?.Activity ?? global::Android.App.Application.Context);
            return inflater.Inflate(resourceId, viewGroup, viewGroup != null);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    // Imported by the app; none of its types is used.
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    /// <summary>
    /// Shows the view model of the activity it marks in that activity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxActivityPresentationAttribute : Attribute
    {
    }

    /// <summary>
    /// Shows the view model of the fragment it marks in the view with id fragmentContentId of the activity that
    /// hosts activityHostViewModelType. addToBackStack: Back returns to the screen shown before. isParentFragment:
    /// a screen of its own (not one step of a form): the first one shown in the container is its root; shown over
    /// another screen it goes on the back stack too.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxFragmentPresentationAttribute : Attribute
    {
        public MvxFragmentPresentationAttribute(Type activityHostViewModelType, int fragmentContentId, bool addToBackStack = false, bool isParentFragment = false)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
            IsParentFragment = isParentFragment;
        }

        public Type ActivityHostViewModelType { get; }

        public int FragmentContentId { get; }

        public bool AddToBackStack { get; }

        public bool IsParentFragment { get; }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>
    /// The launcher activity: shows the layout resourceId, runs the setup once, then shows the app's start view
    /// model and finishes.
    /// </summary>
    public abstract class MvxSplashScreenActivity : Activity
    {
        protected MvxSplashScreenActivity(int resourceId)
        {
            ResourceId = resourceId;
        }

        protected int ResourceId { get; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(ResourceId);
            Device.Post(async () =>
            {
                var setup = MvvmCross.Core.MvxSetup.EnsureInitialized(Application.Context);
                await Mvx.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate(setup.App.StartViewModelType);
                if (!IsFinishing)
                    Finish();
            });
        }
    }

    /// <summary>
    /// Finds the view (activity or fragment type of the app) for a view model type, builds an activity's intent
    /// and keeps the view model instance the activity takes when it is created.
    /// </summary>
    public class MvxAndroidViewsContainer
    {
        public const string ViewModelKeyExtra = "MvxViewModelKey";

        private readonly Dictionary<int, IMvxViewModel> _pending = new Dictionary<int, IMvxViewModel>();
        private int _lastKey;

        public MvxAndroidViewsContainer(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        protected Context ApplicationContext { get; }

        /// <summary>
        /// The presented view of the app whose most derived ViewModel property is of the view model type.
        /// </summary>
        public virtual Type GetViewType(Type viewModelType)
        {
            var views = typeof(Device).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && (typeof(MvxFragment).IsAssignableFrom(t) || typeof(MvxAppCompatActivity).IsAssignableFrom(t)))
                .Where(t => t.IsDefined(typeof(MvxFragmentPresentationAttribute), false) || t.IsDefined(typeof(MvxActivityPresentationAttribute), false))
                .ToList();
            return views.FirstOrDefault(t => MvxReflection.FindProperty(t, "ViewModel")?.PropertyType == viewModelType)
                ?? views.FirstOrDefault(t => MvxReflection.FindProperty(t, "ViewModel")?.PropertyType.IsAssignableFrom(viewModelType) == true
                    && MvxReflection.FindProperty(t, "ViewModel").PropertyType != typeof(IMvxViewModel));
        }

        public virtual Intent GetIntentFor(MvxViewModelRequest request)
        {
            var intent = new Intent(ApplicationContext, GetViewType(request.ViewModelType));
            if (request.ViewModelInstance != null)
            {
                lock (_pending)
                {
                    _pending[++_lastKey] = request.ViewModelInstance;
                    intent.PutExtra(ViewModelKeyExtra, _lastKey);
                }
            }
            AdjustIntentForPresentation(intent, request);
            return intent;
        }

        /// <summary>
        /// The view model instance the intent was built for, once; null when it carries none.
        /// </summary>
        public IMvxViewModel TakeViewModel(Intent intent)
        {
            var key = intent?.GetIntExtra(ViewModelKeyExtra, 0) ?? 0;
            lock (_pending)
            {
                if (_pending.TryGetValue(key, out var viewModel))
                    _pending.Remove(key);
                return viewModel;
            }
        }

        protected virtual void AdjustIntentForPresentation(Intent intent, MvxViewModelRequest request)
        {
        }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    /// <summary>
    /// A support fragment with a view model, which is the data context of its bindings.
    /// </summary>
    public class MvxFragment : global::Android.Support.V4.App.Fragment, IMvxAndroidBindingContextOwner
    {
        public IMvxBindingContext BindingContext { get; set; } = new MvxAndroidBindingContext();

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// Keeps the inflater for BindingInflate; the fragment's view is what the subclass inflates.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (BindingContext is MvxAndroidBindingContext context)
                context.LayoutInflater = inflater;
            return null;
        }

        public override void OnDestroyView()
        {
            BindingContext.ClearAllBindings();
            base.OnDestroyView();
        }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    /// <summary>
    /// An AppCompat activity with a view model, which is the data context of its bindings: the one the presenter
    /// created for it, or (started otherwise, e.g. from a notification) a new one.
    /// </summary>
    public class MvxAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity, IMvxAndroidBindingContextOwner
    {
        public IMvxBindingContext BindingContext { get; set; } = new MvxAndroidBindingContext();

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        protected override void OnCreate(Bundle bundle)
        {
            MvxAndroidSetup.EnsureInitialized(Application.Context);
            if (BindingContext is MvxAndroidBindingContext context)
                context.LayoutInflater = LayoutInflater;
            if (ViewModel == null)
            {
                var viewModel = Mvx.Resolve<MvxAndroidViewsContainer>().TakeViewModel(Intent);
                if (viewModel == null)
                {
                    viewModel = (IMvxViewModel)Mvx.IoCConstruct(MvxReflection.FindProperty(GetType(), "ViewModel").PropertyType);
                    viewModel.Initialize();
                }
                ViewModel = viewModel;
            }
            base.OnCreate(bundle);
        }
    }

    public class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    /// <summary>
    /// The application base that registers the app's setup, run by the splash screen or the first activity.
    /// </summary>
    public abstract class MvxAppCompatApplication<TMvxAndroidSetup, TApplication> : Application
        where TMvxAndroidSetup : MvxAppCompatSetup<TApplication>, new()
        where TApplication : MvxApplication, new()
    {
        protected MvxAppCompatApplication()
        {
            MvvmCross.Core.MvxSetup.RegisterSetupType<TMvxAndroidSetup>();
        }
    }

    /// <summary>
    /// The setup for AppCompat activities hosting support fragments.
    /// </summary>
    public abstract class MvxAppCompatSetup<TApplication> : MvxAndroidSetup<TApplication> where TApplication : MvxApplication, new()
    {
        protected override IMvxViewPresenter CreateViewPresenter() => new MvxAppCompatViewPresenter(ViewsContainer);
    }

    /// <summary>
    /// Shows a view model in its view: an [MvxActivityPresentation] activity is started with it; an
    /// [MvxFragmentPresentation] fragment replaces what its host activity shows in the container; closing pops or
    /// removes the fragment, or finishes the activity.
    /// </summary>
    public class MvxAppCompatViewPresenter : IMvxViewPresenter
    {
        private readonly MvxAndroidViewsContainer _views;

        public MvxAppCompatViewPresenter(MvxAndroidViewsContainer views)
        {
            _views = views;
        }

        public Task<bool> Show(MvxViewModelRequest request) => OnUiThread(() =>
        {
            var viewType = _views.GetViewType(request.ViewModelType)
                ?? throw new KeyNotFoundException("No view for " + request.ViewModelType.FullName);
            var fragment = viewType.GetCustomAttribute<MvxFragmentPresentationAttribute>();
            if (fragment == null)
                Device.StartActivity(Device.Top ?? Application.Context, _views.GetIntentFor(request));
            else
                ShowFragment(viewType, fragment, request);
            return true;
        });

        public Task<bool> Close(IMvxViewModel viewModel) => OnUiThread(() =>
        {
            foreach (var activity in Device.Activities.ToList().OfType<MvxAppCompatActivity>().Reverse())
            {
                if (activity.ViewModel == viewModel)
                {
                    activity.Finish();
                    return true;
                }
                var containerId = _views.GetViewType(viewModel.GetType())?.GetCustomAttribute<MvxFragmentPresentationAttribute>()?.FragmentContentId;
                var manager = activity.SupportFragmentManager;
                if (containerId == null || !(manager.FindFragmentById(containerId.Value) is MvxFragment fragment) || fragment.ViewModel != viewModel)
                    continue;
                if (manager.BackStackEntryCount > 0)
                    manager.PopBackStack();
                else
                    manager.BeginTransaction().Remove(fragment).Commit();
                return true;
            }
            return false;
        });

        private void ShowFragment(Type viewType, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var host = FindHost(attribute.ActivityHostViewModelType);
            if (host == null)
            {
                Device.StartActivity(Device.Top ?? Application.Context, _views.GetIntentFor(new MvxViewModelRequest(attribute.ActivityHostViewModelType)));
                host = FindHost(attribute.ActivityHostViewModelType)
                    ?? throw new InvalidOperationException("No host activity for " + viewType.Name);
            }
            var viewModel = request.ViewModelInstance;
            if (viewModel == null)
            {
                viewModel = (IMvxViewModel)Mvx.IoCConstruct(request.ViewModelType);
                viewModel.Initialize();
            }
            var fragment = (MvxFragment)Activator.CreateInstance(viewType);
            fragment.ViewModel = viewModel;
            var manager = host.SupportFragmentManager;
            var shown = manager.FindFragmentById(attribute.FragmentContentId);
            var transaction = manager.BeginTransaction().Replace(attribute.FragmentContentId, fragment, viewType.Name);
            if (attribute.AddToBackStack || (attribute.IsParentFragment && shown != null))
                transaction.AddToBackStack(viewType.Name);
            transaction.Commit();
        }

        private static MvxAppCompatActivity FindHost(Type hostViewModelType) =>
            Device.Activities.ToList().OfType<MvxAppCompatActivity>().LastOrDefault(a => !a.IsFinishing && hostViewModelType.IsInstanceOfType(a.ViewModel));

        /// <summary>
        /// Runs the work on the UI thread; what it throws is recorded as the device's error and the view is not shown.
        /// </summary>
        private static Task<bool> OnUiThread(Func<bool> work)
        {
            var done = new TaskCompletionSource<bool>();
            MvxAndroidMainThreadDispatcher.OnUiThread(() =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    lock (Device.Errors)
                        Device.Errors.Add(e);
                    done.SetResult(false);
                }
            });
            return done.Task;
        }
    }
}

// Stand-in for MvvmCross 6's Android platform and data binding (MvvmCross.Platforms.Android, MvvmCross.Binding,
// MvvmCross.Droid.Support.V4 and MvvmCross.Droid.Support.V7.AppCompat), part of the device stand-in (stubs/Android):
// no registry here serves MvvmCross. The core of MvvmCross (IoC, view models, navigation) is stubs/Libraries/MvvmCross.cs.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Android.App;
using Android.Content;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Core
{
    /// <summary>
    /// The base of the app's Setup, which starts MvvmCross.
    /// </summary>
    public abstract class MvxSetup
    {
    }
}

namespace MvvmCross.Logging
{
    public interface IMvxLog
    {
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
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        public object DataContext { get; set; }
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
    /// The bindings described for one owner (a fragment), from its views to its view model.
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

        public void Apply()
        {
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
}

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContextOwner : IMvxBindingContextOwner
    {
    }

    public static class MvxAndroidBindingContextOwnerExtensions
    {
        /// <summary>
        /// Inflates the layout resourceId with bindings to the owner's view model.
        /// </summary>
        public static View BindingInflate(this IMvxAndroidBindingContextOwner owner, int resourceId, ViewGroup viewGroup) => null;
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    /// <summary>
    /// The layout inflater BindingInflate uses.
    /// </summary>
    public class MvxLayoutInflater
    {
    }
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
    /// hosts activityHostViewModelType.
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
    /// The launcher activity: shows the layout resourceId while MvvmCross starts.
    /// </summary>
    public abstract class MvxSplashScreenActivity : Activity
    {
        protected MvxSplashScreenActivity(int resourceId)
        {
            ResourceId = resourceId;
        }

        protected int ResourceId { get; }
    }

    /// <summary>
    /// Finds the activity for a view model request and builds its intent.
    /// </summary>
    public class MvxAndroidViewsContainer
    {
        public MvxAndroidViewsContainer(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        protected Context ApplicationContext { get; }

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
        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();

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
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    /// <summary>
    /// An AppCompat activity with a view model, which is the data context of its bindings.
    /// </summary>
    public class MvxAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity, IMvxAndroidBindingContextOwner
    {
        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();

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
    }

    public class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}

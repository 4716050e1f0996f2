// Stand-in for the MvvmCross core library (MvvmCross 6), which no registry here serves: property
// change notification, commands, IoC, the main-thread dispatcher and the navigation service, with
// only the members that the app calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Base;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross
{
    /// <summary>
    /// The IoC container: singletons and types by interface; unregistered classes are built by
    /// constructor injection.
    /// </summary>
    public static class Mvx
    {
        private static readonly Dictionary<Type, Func<object>> Factories = new Dictionary<Type, Func<object>>();

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (Factories) Factories[typeof(T)] = () => instance;
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            var lazy = new Lazy<object>(() => IoCConstruct(typeof(TType)));
            lock (Factories) Factories[typeof(TInterface)] = () => lazy.Value;
        }

        public static bool CanResolve<T>() where T : class
        {
            lock (Factories) return Factories.ContainsKey(typeof(T));
        }

        public static T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public static object Resolve(Type type)
        {
            Func<object> factory;
            lock (Factories) Factories.TryGetValue(type, out factory);
            if (factory != null)
                return factory();
            if (type.IsInterface || type.IsAbstract)
                throw new KeyNotFoundException("No registration for " + type.FullName);
            return IoCConstruct(type);
        }

        public static object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}

namespace MvvmCross.Base
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }
}

namespace MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs on the registered main-thread dispatcher, or at once when none is registered.
        /// </summary>
        protected void InvokeOnMainThread(Action action)
        {
            if (Mvx.CanResolve<IMvxMainThreadDispatcher>())
                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(action);
            else
                action();
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property) =>
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);

        public Task RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return Task.CompletedTask;
        }
    }

    public interface IMvxViewModel
    {
        Task Initialize();
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual Task Initialize() => Task.CompletedTask;
    }

    public abstract class MvxPresentationHint
    {
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxViewModel viewModelInstance = null)
        {
            ViewModelType = viewModelType;
            ViewModelInstance = viewModelInstance;
        }

        public Type ViewModelType { get; }

        public IMvxViewModel ViewModelInstance { get; }
    }

    /// <summary>
    /// The app's start: Initialize registers its services and names the first view model.
    /// </summary>
    public abstract class MvxApplication
    {
        public Type StartViewModelType { get; private set; }

        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            StartViewModelType = typeof(TViewModel);
        }
    }
}

namespace MvvmCross.Views
{
    /// <summary>
    /// What shows view models: the platform registers one.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);

        Task<bool> Close(IMvxViewModel viewModel);
    }
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task Navigate(Type viewModelType);

        Task Navigate<TViewModel>() where TViewModel : IMvxViewModel;

        Task Navigate<TViewModel, TParameter>(TParameter parameter) where TViewModel : IMvxViewModel<TParameter>;

        Task<bool> Close(IMvxViewModel viewModel);
    }

    /// <summary>
    /// Creates the view model, runs its Initialize and hands it to the registered presenter.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        public Task Navigate(Type viewModelType) => Show((IMvxViewModel)Mvx.IoCConstruct(viewModelType));

        public Task Navigate<TViewModel>() where TViewModel : IMvxViewModel => Navigate(typeof(TViewModel));

        public Task Navigate<TViewModel, TParameter>(TParameter parameter) where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)Mvx.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare(parameter);
            return Show(viewModel);
        }

        public Task<bool> Close(IMvxViewModel viewModel) => Mvx.Resolve<IMvxViewPresenter>().Close(viewModel);

        private static async Task Show(IMvxViewModel viewModel)
        {
            await viewModel.Initialize();
            await Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(viewModel.GetType(), viewModel));
        }
    }
}

namespace MvvmCross.Commands
{
    public class MvxCommand : ICommand
    {
        private readonly Action _execute;

        public MvxCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// CanExecute is always true and CanExecuteChanged is never raised; the library's
        /// MvxCommand can also take a canExecute function.
        /// </summary>
        public bool CanExecute(object parameter = null) => true;

        public void Execute(object parameter = null) => _execute();
    }

    public class MvxAsyncCommand : ICommand
    {
        private readonly Func<Task> _execute;

        public MvxAsyncCommand(Func<Task> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter = null) => true;

        /// <summary>
        /// Every call starts a new run, even while an earlier one is still going, and the run's
        /// exceptions leave through async void; by default the library's async command refuses a
        /// second run while one is in progress.
        /// </summary>
        public async void Execute(object parameter = null) => await _execute();
    }
}

/*
 * Base view model for every screen: it holds the Loading flag, wraps the navigation service and
 * builds the slide menu's commands. Every menu entry is made by MenuCommand, which raises
 * SwitchSlidingMenu before running the entry's own action, so the view sets that handler to close
 * the menu. The constructor subscribes the instance to its own PropertyChanged and routes it to a
 * virtual OnPropertyChanged, so derived view models override that method instead of subscribing
 * themselves. The menu command properties build a new command each time they are read, while
 * NavigateHome is created once and kept in _navigateHome. The developer entries refresh every
 * form's settings, switch the backend host or show the rate dialog.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Services;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Home;
using Fenrolix.ViewModels.Link;
using Fenrolix.ViewModels.Settings;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Fenrolix.ViewModels.Base
{
    /// <summary>
    /// Base of every screen's view model: the loading state, navigation and the slide menu.
    /// </summary>
    public abstract class CommonViewModel : MvxViewModel
    {
        /// <summary>
        /// The mailto link that the send-feedback entry hands to the device helper's browser call;
        /// the subject is already percent-encoded.
        /// </summary>
        public const string FeedbackUrl = "mailto:feedback@travelsearch.example?subject=Fenrolix%20Travel%20Search";

        private bool _loading;

        /// <summary>
        /// Protected, so derived classes can read or assign it; NavigateHome creates it only while
        /// it is still null.
        /// </summary>
        protected MvxAsyncCommand _navigateHome;

        protected CommonViewModel(IMvxNavigationService navigationService)
        {
            NavigationService = navigationService;
            // Subscribed once, in the constructor, so every property change raised by this
            // instance or by a derived class reaches the virtual handler.
            PropertyChanged += OnPropertyChanged;
        }

        protected IMvxNavigationService NavigationService { get; }

        public bool Loading
        {
            get { return _loading; }
            set { SetProperty(ref _loading, value); }
        }

        public Action StopLoading { get; set; }

        /// <summary>
        /// Raised with null sender and null args by every menu command; when no handler is set, the
        /// commands still run their actions.
        /// </summary>
        public EventHandler SwitchSlidingMenu { get; set; }

        /// <summary>
        /// Virtual, so a derived screen can offer a different home command; the default navigates
        /// to HomeViewModel and is cached after the first read.
        /// </summary>
        public virtual MvxAsyncCommand NavigateHome => _navigateHome ?? (_navigateHome = new MvxAsyncCommand(ShowMvxViewModel<HomeViewModel>));

        public string HomeTitle => "Home";
        public string FaqTitle => "FAQ";
        public string UserAgreementTitle => "User agreement";
        public string PrivacyPolicyTitle => "Privacy policy";
        public string SendFeedbackTitle => "Send feedback";
        public string RateThisAppTitle => "Rate this app";
        public string AboutTitle => "About";
        public string SettingsTitle => "Settings";
        public string SkinsTitle => "Skins";
        public string UpdateSettingsText => "Update settings";
        public string ChangeServer => "Change server";
        public string ShowAlertText => "Show alert";

        /// <summary>
        /// Unlike NavigateHome, these properties build a new MvxAsyncCommand on every read; each
        /// one opens LinkViewModel with a page address as its string parameter.
        /// </summary>
        public ICommand NavigateFaqLinkViewModel => MenuCommand(() => NavigationService.Navigate<LinkViewModel, string>("https://www.travelsearch.example/faq"));
        public ICommand NavigateUserLinkViewModel => MenuCommand(() => NavigationService.Navigate<LinkViewModel, string>("https://www.travelsearch.example/terms"));
        public ICommand NavigatePrivacyLinkViewModel => MenuCommand(() => NavigationService.Navigate<LinkViewModel, string>("https://www.travelsearch.example/privacy"));
        public ICommand NavigateAboutLinkViewModel => MenuCommand(() => NavigationService.Navigate<LinkViewModel, string>("https://www.travelsearch.example/about"));
        public ICommand NavigateSendFeedbackCommand => MenuCommand(() => OpenBrowser(FeedbackUrl));
        /// <summary>
        /// The store address is resolved when the command runs, not when the command is built.
        /// </summary>
        public ICommand OpenRaitingBrowserCommand => MenuCommand(() => OpenBrowser(SafeServiceContainer.Resolve<IDeviceHelper>().AppUrlForMarket()));
        public ICommand OpenSettingsCommand => MenuCommand(ShowMvxViewModel<SettingsViewModel>);

        /// <summary>
        /// Developer menu: every form's settings and sites are fetched again, whatever their valid
        /// till.
        /// </summary>
        public ICommand UpdateSettingsCommand => MenuCommand(async () =>
        {
            // The stores are updated one after another, each awaited, with the force flag set; an
            // exception from any store ends the loop before the alert is shown.
            foreach (var store in BaseStartSettingsStore.All)
                await store.UpdateSettings(true);
            SafeServiceContainer.Resolve<IUserInteraction>().Alert("Settings updated");
        });

        /// <summary>
        /// Developer menu: the next backend host; settings and sites are then fetched from it.
        /// </summary>
        public ICommand ChangeServerCommand => MenuCommand(() =>
        {
            // The alert shows the text returned by ApiEndpoints.ChangeHost.
            SafeServiceContainer.Resolve<IUserInteraction>().Alert("Server: " + ApiEndpoints.ChangeHost());
            // The body is synchronous, so it returns a completed task to fit the Func<Task> that
            // MenuCommand expects.
            return Task.CompletedTask;
        });

        /// <summary>
        /// Developer menu: shows the rate prompt dialog.
        /// </summary>
        public ICommand ShowAlertCommand => MenuCommand(() =>
        {
            // With no subscriber on ShowRateDialog, nothing is shown.
            CheckRateHelper.ShowRateDialog?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        });

        public virtual void CloseView()
        {
            // The Task returned by Close is not awaited here, unlike CloseMvxViewModel, which
            // hands it back to the caller.
            NavigationService.Close(this);
        }

        public Task ShowMvxViewModel<T>() where T : IMvxViewModel
        {
            return NavigationService.Navigate<T>();
        }

        protected Task CloseMvxViewModel(IMvxViewModel viewModel)
        {
            return NavigationService.Close(viewModel);
        }

        /// <summary>
        /// Creates the tables and loads the location data when the database is new or outdated.
        /// </summary>
        protected Task CheckDatabase()
        {
            // The migration runs on the shared Db.Connection; callers await the returned task
            // before using the database.
            return SafeServiceContainer.Resolve<IMigrationDb>().Run(Db.Connection);
        }

        /// <summary>
        /// Empty by default; the form view models override it, call base first and then switch on
        /// args.PropertyName.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Opening the browser is synchronous, so this returns a completed task so that it can be
        /// used as a menu action.
        /// </summary>
        private static Task OpenBrowser(string url)
        {
            SafeServiceContainer.Resolve<IDeviceHelper>().OpenBrowser(url);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A menu entry closes the slide menu, then runs its action.
        /// </summary>
        private ICommand MenuCommand(Func<Task> action)
        {
            return new MvxAsyncCommand(() =>
            {
                // The menu is switched before the action starts, and the action runs even when no
                // handler is set.
                SwitchSlidingMenu?.Invoke(null, null);
                return action();
            });
        }
    }
}

/*
 * Drives the home screen. On initialization it opens the flight search form when App.IdQuery is
 * nonzero, and OpenForm lets callers open any of the five search forms. OpenForm works off the UI
 * thread: it checks the database, then the matching start-settings store, before navigating. It
 * returns to the main thread both to navigate and to clear the loading state. NavigateHome behaves
 * differently per platform.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Base;
using Fenrolix.ViewModels.Form;
using System;
using System.Threading.Tasks;

namespace Fenrolix.ViewModels.Home
{
    public class HomeViewModel : CommonViewModel
    {
        public HomeViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {

        }

        /// <summary>
        /// Starts the persistent-search check before base initialization, so the form launch begins
        /// as soon as the view model initializes.
        /// </summary>
        public override Task Initialize()
        {
            OpenPersistentSearch();
            return base.Initialize();
        }

        public void OpenPersistentSearch()
        {
            // A zero App.IdQuery means there is no stored query to reopen, so no loading state is
            // set and no form is opened.
            if (App.IdQuery == 0)
                return;

            if (Resolver.IsIos)
            {
                //Odstranuje black screen na iOS
                InvokeOnMainThread(() =>
                {
                    Loading = true;
                });
            }

            // A persistent search always reopens in flight mode.
            OpenForm(FormMode.Flight);
        }

        public void OpenForm(FormMode formMode)
        {
            // The work runs on a thread-pool task that is not awaited, so OpenForm returns
            // immediately and callers cannot observe completion or exceptions.
            Task.Run(async () =>
            {
                await CheckDatabase();

                switch (formMode)
                {
                    case FormMode.Flight:
                        await Task.Run(async () =>
                        {
                            // The form is shown only when the store reports its settings are
                            // ready; otherwise nothing opens, but loading is still cleared after
                            // the switch.
                            if (await FlightStartSettingsStore.Instance.CheckIfSettingsPrepare())
                            {
                                // Navigation is dispatched to the main thread, and that dispatched
                                // lambda is not awaited by this flow.
                                InvokeOnMainThread(async () => await ShowMvxViewModel<FormFlightViewModel>());
                            }
                        });
                        break;
                    case FormMode.Hotel:
                        await Task.Run(async () =>
                        {
                            if (await HotelStartSettingsStore.Instance.CheckIfSettingsPrepare())
                            {
                                InvokeOnMainThread(async () => await ShowMvxViewModel<FormHotelViewModel>());
                            }
                        });
                        break;
                    case FormMode.Car:
                        await Task.Run(async () =>
                        {
                            if (await CarStartSettingsStore.Instance.CheckIfSettingsPrepare())
                            {
                                InvokeOnMainThread(async () => await ShowMvxViewModel<FormCarViewModel>());
                            }
                        });
                        break;
                    case FormMode.Cruise:
                        await Task.Run(async () =>
                        {
                            if (await CruiseStartSettingsStore.Instance.CheckIfSettingsPrepare())
                            {
                                InvokeOnMainThread(async () => await ShowMvxViewModel<FormCruiseViewModel>());
                            }
                        });
                        break;
                    case FormMode.Package:
                        await Task.Run(async () =>
                        {
                            if (await PackageStartSettingsStore.Instance.CheckIfSettingsPrepare())
                            {
                                InvokeOnMainThread(async () => await ShowMvxViewModel<FormPackageViewModel>());
                            }
                        });
                        break;
                }

                // Runs after the switch whether or not a form was opened, including for modes with
                // no case. Because navigation was only dispatched, this can run before the form
                // finishes showing.
                InvokeOnMainThread(() =>
                {
                    if (Resolver.IsAndroid)
                    {
                        // On Android the loading indicator is also stopped through this callback,
                        // besides resetting Loading.
                        StopLoading.Invoke();
                    }

                    Loading = false;
                });
            });
        }

        /// <summary>
        /// Declared async void, so callers cannot await the close.
        /// </summary>
        public override async void CloseView()
        {
            await CloseMvxViewModel(this);
        }

        /// <summary>
        /// The command is created once and cached in _navigateHome. On Android it toggles the
        /// sliding menu instead of navigating; on other platforms it shows a HomeViewModel.
        /// </summary>
        public override MvvmCross.Commands.MvxAsyncCommand NavigateHome => _navigateHome ?? (_navigateHome = new MvvmCross.Commands.MvxAsyncCommand(async () =>
        {
            if (Resolver.IsAndroid)
            {
                SwitchSlidingMenu?.Invoke(null, null);
            }
            else
            {
                await ShowMvxViewModel<HomeViewModel>();
            }
        }));
    }
}

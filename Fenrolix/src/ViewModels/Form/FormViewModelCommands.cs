/*
 * Runs the form screen's toolbar and menu commands: checking the form, fetching sites for a
 * search, and moving between the form, site list, web views, picks and history screens. Each
 * screen change pushes a Navigation entry onto NavigationObjects, whose last element is treated as
 * the current screen. GoBackExecute shows the entry beneath it and then pops the top one. Several
 * commands act as toggles and go back when their screen is already on top. GettingSites,
 * CanTouchView and the Go button's enabled state are shared flags that each exit of the site fetch
 * restores.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models;
using Fenrolix.Models.Response;
using Fenrolix.Services;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Plugin.Connectivity;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// Every command is created on first access and cached in its backing field, so repeated reads
    /// return the same instance.
    /// </summary>
    public abstract class FormViewModelCommands : FormViewModelProperties
    {
        #region GoNextMyPicksCommand

        private ICommand _goNextMyPicksCommand;

        public ICommand GoNextMyPicksCommand =>
            _goNextMyPicksCommand ?? (_goNextMyPicksCommand = new MvxCommand(GoNextMyPicks));

        /// <summary>
        /// Opens the web views for the chosen sites without checking the form or contacting the
        /// server, unlike GoNextExecute.
        /// </summary>
        private void GoNextMyPicks()
        {
            if (!Utils.CheckIfAppIsUpToDate())
                return;

            // A null list counts as empty, so both stop here.
            if ((SearchSiteIds?.Count ?? 0) <= 0)
            {
                SafeServiceContainer.Resolve<IUserInteraction>().Alert("Select site");
                return;
            }

            // On iOS the web views are reopened even when they are already on top, and only a
            // duplicate stack entry is avoided; on Android a second tap while they are showing
            // does nothing.
            if (Resolver.IsIos)
            {
                if (!NavigationObjects[NavigationObjects.Count - 1].NavigationType.Equals(Navigation.FormWebViews))
                    NavigationObjectsAdd(Navigation.FormWebViews);

                OpenWebViews?.Invoke(true);
            }
            else
            {
                if (NavigationObjects[NavigationObjects.Count - 1].NavigationType.Equals(Navigation.FormWebViews))
                    return;

                NavigationObjectsAdd(Navigation.FormWebViews);

                OpenWebViews?.Invoke(true);
            }
        }

        #endregion

        #region GoNextCommand

        private ICommand _goNextCommand;

        public ICommand GoNextCommand =>
            _goNextCommand ?? (_goNextCommand = new MvxCommand(GoNextExecute));

        /// <summary>
        /// MvxCommand cannot await an async void method, so the whole body sits inside a catch that
        /// logs any exception.
        /// </summary>
        private async void GoNextExecute()
        {
            if (!Utils.CheckIfAppIsUpToDate())
                return;

            try
            {
                // An empty NavigationObjects list makes this index throw, and the catch below logs
                // it.
                if (NavigationObjects[NavigationObjects.Count - 1].NavigationType.Equals(Navigation.FormWebViews))
                    return;

                var error = CheckFields();

                if (!string.IsNullOrEmpty(error))
                {
                    // The alert is awaited before the flags are restored, so the view stays locked
                    // until the alert task completes.
                    RightNavigationButtonAction();
                    await SafeServiceContainer.Resolve<IUserInteraction>().DisplayNativeAlert(string.Empty, error, "Ok",
                        string.Empty);

                    SetGoButtonEnabled(true);
                    GettingSites = false;
                    CanTouchView = true;
                    return;
                }


                // Looks up an earlier result for this exact form. The hash of the reduced
                // serialized form plus the mode narrows the recent searches, and the current site
                // id picks one: form hash 123 in mode 2 with site 7 matches only a stored entry
                // for site 7.
                var cachedSearchSite = RecentSitesStore
                    .SearchSiteListByFormHash(CurrentLessSerializedForm.GetHashCode(), FormModeId)
                    ?.FirstOrDefault(ss => ss.IdSettingsSite == FormIdSettingsSite);

                // A connection is needed unless a cached entry exists and a search has already
                // been run in this mode; if either is missing, an offline device stops here.
                if (cachedSearchSite == null || !BaseStartSettingsStore.WasSearch.ContainsKey(FormModeId))
                {
                    if (CrossConnectivity.Current.IsConnected == false)
                    {
                        SafeServiceContainer.Resolve<IUserInteraction>().AlertNotCancelable("No Internet connection");
                        CanTouchView = true;
                        return;
                    }
                }

                // BeforeGoNext returns false when no site is selected, and then nothing is pushed.
                var canGoNext = await BeforeGoNext();

                if (!canGoNext)
                    return;

                NavigationObjectsAdd(Navigation.FormWebViews);

                OpenWebViews?.Invoke(true);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, GetType().FullName);
            }
        }

        /// <summary>
        /// Finishes synchronously; the Task return type only fits the awaited call site.
        /// </summary>
        private Task<bool> BeforeGoNext()
        {
            // An id of zero or below means no site is selected. The alert appears only on
            // non-production builds, but every build unlocks the view and refuses to go on.
            if (FormIdSettingsSite <= 0)
            {
                if (!SafeServiceContainer.Resolve<IPlatformDetails>().IsProduction())
                {
                    SafeServiceContainer.Resolve<IUserInteraction>().Alert("Select site");
                }

                CanTouchView = true;
                return Task.FromResult(false);
            }


            if (SkipBackupAndSaveSearch)
                return Task.FromResult(true);

            // Sites are added to the prepared request data before that data is saved and backed
            // up.
            AddSitesToPrepareFormSearchRequestData();
            SaveSearch();
            BackupFormSearchRequestData();

            return Task.FromResult(true);
        }

        #endregion

        /// <summary>
        /// Returns true only when the stack holds a single entry, telling the caller there is no
        /// earlier screen here; on iOS the view is also closed. Otherwise the previous entry is
        /// invoked to show its screen before the top one is removed, so [Form, FormSites] shows
        /// Form and leaves [Form]. Errors are logged and return false.
        /// </summary>
        public bool GoBackExecute()
        {
            try
            {
                var count = NavigationObjects.Count;
                if (count == 1)
                {
                    CancellationTokenSourceCancel();

                    if (Resolver.IsIos)
                        CloseView();

                    return true;
                }

                InvokeNavigationObject(count - 2);
                NavigationObjects.RemoveAt(count - 1);
                ChangeBottomMenuButtonsState();

                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, GetType().FullName);
            }

            return false;
        }

        #region GoCommand

        private ICommand _goCommand;

        public ICommand GoCommand => _goCommand ?? (_goCommand = new MvxCommand(GoExecute));

        private async void GoExecute()
        {
            await GoExecuteAsync();
        }

        protected async Task<bool> GoExecuteAsync()
        {
            var watch = new Stopwatch();
            watch.Start();
            
            if (!Utils.CheckIfAppIsUpToDate())
            {
                ShowHelpView = false;
                return false;
            }

            var otherSearchRunning = false;
            try
            {
                try
                {
                    // Touch is locked at once, and the delayed call unlocks it after two seconds,
                    // whatever state the fetch is in by then.
                    CanTouchView = false;
                    SetCanTouchViewDelayed(true);
                    SetGoButtonEnabled(false);
                    // The short delay yields so the disabled state can be applied before the work
                    // below.
                    await Task.Delay(50);

                    // A tap while the site list is on top goes back instead of searching again.
                    if (!UnsetFlagsIfOnForm())
                        return false;

                    // Guards against re-entry while a site fetch is in flight; that search clears
                    // the flag in its own finally.
                    if (GettingSites)
                    {
                        otherSearchRunning = true;
                        ShowHelpView = false;
                        return false;
                    }

                    GettingSites = true;
                    NeedBackupSearchRequestData = true;

                    var error = CheckFields();

                    if (!string.IsNullOrEmpty(error))
                    {
                        SafeServiceContainer.Resolve<IUserInteraction>().Alert(error);
                        SetGoButtonEnabled(true);
                        GettingSites = false;
                        ShowHelpView = false;
                        CanTouchView = true;

                        return false;
                    }

                    // Serialize data
                    await Task.Run(() => SerializeFormSearchRequestData()).ConfigureAwait(true);

                    // HasNewForm is raised only when CheckIfRequestDataChanged is set after
                    // serializing.
                    if (CheckIfRequestDataChanged)
                        RaisePropertyChanged(() => HasNewForm);

                    PrepareFormSearchRequestData();

                    ChangeBottomMenuButtonsState();

                    var sites = false;
                    // The fetch runs on a thread-pool thread, and the await resumes on the
                    // original context before the button and navigation are touched.
                    await Task.Run(async () =>
                    {
                        sites = await GetSites();

                        if (ResponseError != null)
                        {
                            // When the server asks for a settings update, settings are refreshed
                            // with overrideValidTill true, the request data is prepared again and
                            // the fetch is retried once. A second failure is not retried.
                            if (ResponseError.Code.Equals(ErrorCode.NeedUpdateSettings))
                            {
                                await UpdateSettings(true);
                                PrepareFormSearchRequestData();

                                sites = await GetSites();
                            }
                        }
                    });

                    SetGoButtonEnabled(true);

                    // When GetSites returns false the form stays on screen and no entry is pushed.
                    if (!sites)
                    {
                        GettingSites = false;
                        ShowHelpView = false;
                        CanTouchView = true;

                        return false;
                    }

                    // The callback opens the site list before its entry is pushed, and
                    // UnsetFlagsIfOnForm later detects that entry.
                    OpenSelectSites?.Invoke();
                    NavigationObjectsAdd(Navigation.FormSites);
                }
                catch (Exception ex)
                {
                    // Even after this return, the finally below still runs and repeats these
                    // resets unless another search owns them.
                    GettingSites = false;
                    CanTouchView = true;
                    Logger.LogError(ex, GetType().FullName);
                    SetGoButtonEnabled(true);
                    return false;
                }
            }
            finally
            {
                // Runs on every path, including the early returns, so the button, touch and fetch
                // flag end enabled and cleared; a tap during a running search leaves them to it.
                if (!otherSearchRunning)
                {
                    CanTouchView = true;
                    SetGoButtonEnabled(true);
                    GettingSites = false;
                    if (Resolver.IsAndroid)
                        Loading = false;
                }
            }

            // Reached only when no early return fired; exceptions caught above return false.
            SafeServiceContainer.Resolve<IUserInteraction>().LogDebug("Fenrolix", "GoExecuteAsync finished in :" + watch.ElapsedMilliseconds);
            watch.Stop();
            return true;
        }

        /// <summary>
        /// Returns true when the search may go ahead: the stack is null or empty, or any screen
        /// other than FormSites is on top. When the site list is on top, it clears the flags, goes
        /// back to the form and returns false.
        /// </summary>
        private bool UnsetFlagsIfOnForm()
        {
            if (NavigationObjects == null)
                return true;

            if (NavigationObjects.Count - 1 <= -1)
                return true;

            if (!NavigationObjects[NavigationObjects.Count - 1].NavigationType.Equals(Navigation.FormSites))
                return true;

            ShowHelpView = false;
            GettingSites = false;

            GettingSites = false;
            SetGoButtonEnabled(true);

            GoBackExecute();
            return false;
        }

        /// <summary>
        /// Fire-and-forget: the thread-pool task blocks for two seconds, then assigns CanTouchView
        /// from that thread, and nothing awaits or cancels it.
        /// </summary>
        private void SetCanTouchViewDelayed(bool canTouchView)
        {
            _ = Task.Run(() =>
            {
                Task.Delay(2000).Wait();
                CanTouchView = canTouchView;
            });
        }

        /// <summary>
        /// By default it finishes at once without changing anything; subclasses can override it to
        /// refresh settings before the retry in GoExecuteAsync.
        /// </summary>
        protected virtual Task UpdateSettings(bool overrideValidTill)
        {
            return Task.Delay(0);
        }

        #endregion

        #region PlusCommand

        /// <summary>
        /// Bound to the same GoExecute as GoCommand, so both share the re-entry guard and the
        /// toggle back from the site list.
        /// </summary>
        public ICommand PlusCommand => _plusCommand ?? (_plusCommand = new MvxCommand(GoExecute));

        private ICommand _plusCommand;

        #endregion

        #region MyPicksCommand

        public ICommand MyPicksCommand => _myPicksCommand ?? (_myPicksCommand = new MvxCommand(MyPicksExecute));
        private ICommand _myPicksCommand;


        /// <summary>
        /// Toggles the picks screen: if it is already on top, the tap goes back.
        /// </summary>
        private void MyPicksExecute()
        {
            if (!Utils.CheckIfAppIsUpToDate())
                return;

            if (NavigationObjects[NavigationObjects.Count - 1].NavigationType.Equals(Navigation.FormMyPicks))
            {
                GoBackExecute();
                return;
            }

            // Leaving for picks clears the selected site and turns off the request backup, so a
            // later BeforeGoNext stops at its site check unless a site is chosen again.
            NeedBackupSearchRequestData = false;
            FormIdSettingsSite = 0;

            // Only Android records the picks screen on the stack; on iOS only the callback runs.
            if (Resolver.IsAndroid)
                NavigationObjectsAdd(Navigation.FormMyPicks);

            OpenMyPicks?.Invoke();
        }

        #endregion MyPicksCommand

        #region SendQueryCommand

        private MvxCommand _sendQueryCommand;

        public MvxCommand SendQueryCommand
        {
            get
            {
                return _sendQueryCommand ?? (_sendQueryCommand = new MvxCommand(() =>
                {
                    SwitchSlidingMenu?.Invoke(null, null);
                    SendTestQuery();
                }));
            }
        }

        /// <summary>
        /// Sends the current form as a test query without changing navigation; a field error is
        /// shown and stops it.
        /// </summary>
        private void SendTestQuery()
        {
            var error = CheckFields();

            if (!string.IsNullOrEmpty(error))
            {
                SafeServiceContainer.Resolve<IUserInteraction>().Alert(error);
                return;
            }

            PrepareFormSearchRequestData();

            // Not awaited, so the command returns before the request is serialized and sent.
            Task.Run(async () =>
            {
                // Clears PostRequested on the shared HandleRequestService and gives it this view
                // model's token source before sending.
                HandleRequestService.Instance.PostRequested = null;
                HandleRequestService.Instance.SetTokenSource(GetTokenSource());

                var prepareRequestJson = FenrolixJsonConvert.SerializeObject(PrepareRequestObject,
                    new FenrolixJsonSerializerSettings
                    {
                        StringEscapeHandling = StringEscapeHandling.EscapeHtml
                    });

                await HandleRequestService.Instance.HandleTestQueryRequest(FormModeId, prepareRequestJson);
            });
        }

        #endregion

        /// <summary>
        /// Passes the navigation service straight to the base properties class.
        /// </summary>
        protected FormViewModelCommands(IMvxNavigationService navigationService)
            : base(navigationService)
        {
        }

        #region HistoryQueryPlagin

        private MvxCommand _historyQueryPluginCommand;

        public MvxCommand HistoryQueryPlagin
        {
            get
            {
                return _historyQueryPluginCommand ?? (_historyQueryPluginCommand = new MvxCommand(() =>
                {
                    OpenHistory();
                    SwitchSlidingMenu?.Invoke(null, null);
                }));
            }
        }


        /// <summary>
        /// Reloads the stored searches for the current mode on each call, and shows an alert
        /// instead of navigating when there are none; this happens before the toggle check.
        /// </summary>
        public void OpenHistory()
        {
            Searches = RecentSitesStore.SearchList(FormModeId);

            if (Searches == null || Searches.Count == 0)
            {
                SafeServiceContainer.Resolve<IUserInteraction>().AlertNotCancelable(NoSearches);
                return;
            }

            // If history is already on top, the call acts as a toggle and goes back.
            if (NavigationObjects[NavigationObjects.Count - 1].NavigationType.Equals(Navigation.HistoryView))
            {
                GoBackExecute();
                return;
            }

            // As with picks, only Android pushes the history entry; iOS relies on the callback
            // alone.
            if (Resolver.IsAndroid)
                NavigationObjectsAdd(Navigation.HistoryView);

            OpenHistoryAction?.Invoke();
        }

        #endregion
    }
}

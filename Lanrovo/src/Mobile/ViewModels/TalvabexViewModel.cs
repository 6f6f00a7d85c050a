using System.Collections;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Mopups.Services;
using Newtonsoft.Json;
using Plugin.Fingerprint.Abstractions;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Base of every screen and panel view model: navigation, alerts, progress, error handling,
    /// commands and analytics go through here. Services are resolved on first use, so view models
    /// can be built with new as well as by dependency injection.
    /// </summary>
    public abstract partial class TalvabexViewModel : ObservableObject, ITalvabexViewModel
    {
        public enum HandleExceptionType
        {
            ShowAlert,
            InLineError
        }

        /// <summary>
        /// Global: one coordinated command runs at a time in the whole app, so a double tap cannot
        /// start two navigations. ViewModel: one at a time within this view model only.
        /// </summary>
        public enum CommandCoordinatorScope
        {
            Global,
            ViewModel
        }

        public const string DefaultTryAgainHeaderText = "Unable to Connect";
        public const string DefaultTryAgainMessageText = "Make sure you have a valid connection. Pull to refresh or tap Try Again.";

        static readonly SemaphoreSlim GlobalCommandGate = new(1, 1);
        readonly SemaphoreSlim _commandGate = new(1, 1);
        readonly object _collectionLock = new();

        [ObservableProperty] string title;
        [ObservableProperty] bool isBusy;
        [ObservableProperty] bool isInitialized;
        [ObservableProperty] bool isPullRefreshing;
        [ObservableProperty] bool showTryAgain;
        [ObservableProperty] string tryAgainHeaderText = DefaultTryAgainHeaderText;
        [ObservableProperty] string tryAgainHelpText = DefaultTryAgainMessageText;
        [ObservableProperty] ICommand tryAgainCommand;
        [ObservableProperty] Exception serviceCallException;
        [ObservableProperty] ListViewModel listData;

        public event EventHandler ShuttingDown;

        public string InAppMessagePageName { get; protected set; }
        public bool InModalNavigation { get; set; }

        /// <summary>
        /// When true, every OnAppearing sends this screen's Tealium page view.
        /// </summary>
        public bool AutoTrackTealiumPageView { get; set; }

        /// <summary>
        /// The page a sign-in or agreement flow returns to; RequestedByParameters carries the
        /// query values of that page's link (for example "rewardId").
        /// </summary>
        public MustBeLoggedInPages RequestedBy { get; set; } = MustBeLoggedInPages.Ignore;
        public Dictionary<string, string> RequestedByParameters { get; set; }

        public IAsyncRelayCommand OmniSearchCommand { get; }
        public IAsyncRelayCommand NotificationsCommand { get; }

        public ITalvabexTracer Tracer => ServiceHelper.GetService<ITalvabexTracer>();
        public IMobileAnalytics Analytics => MobileApp.Instance.MobileAnalytics;
        public IFirebasePerformance Performance => MobileApp.Instance.FirebasePerformance;
        protected ITalvabexNavigationService _navService => ServiceHelper.GetService<ITalvabexNavigationService>();
        IProgressIndicator ProgressIndicator => ServiceHelper.GetService<IProgressIndicator>();

        public bool ModalNavigationExists => _navService.ModalNavigationExists;
        public string ProgramName => MobileApp.Instance?.Settings?.SubscriptionsProgramName;
        public bool IsMCPEligible => MobileApp.Instance?.Settings?.EnableMCP == true;
        public bool IsMCPTier => IsMCPEligible && Account.Instance?.IsInMCP == true;

        /// <summary>
        /// The program the signed-in customer belongs to, e.g. "Movie Club Lite".
        /// </summary>
        public string CustomerProgramDisplayName => Account.Instance?.CustomerAcctStatus?.Program switch
        {
            Framework.Enums.Customer.Program.MovieClubLite => ProgramName + " Lite",
            Framework.Enums.Customer.Program.MovieClubAnnual => ProgramName + " Annual",
            _ => ProgramName
        };

        protected TalvabexViewModel()
        {
            OmniSearchCommand = new AsyncRelayCommand(() => Navigate<OmniSearchViewModel>());
            NotificationsCommand = new AsyncRelayCommand(() => Navigate<NotificationsViewModel>());
        }

        #region lifecycle
        public virtual Task Initialize()
        {
            if (this is ICloseOnSignOut && Account.Instance != null)
            {
                Account.Instance.LoginStateChanged -= CloseOnSignOut;
                Account.Instance.LoginStateChanged += CloseOnSignOut;
            }
            return Task.CompletedTask;
        }

        public virtual void OnAppearing()
        {
            if (AutoTrackTealiumPageView)
            {
                TrackTealiumPageEvents();
            }
        }

        public virtual void Stop()
        {
            if (this is ICloseOnSignOut && Account.Instance != null)
            {
                Account.Instance.LoginStateChanged -= CloseOnSignOut;
            }
            ShuttingDown?.Invoke(this, EventArgs.Empty);
        }

        void CloseOnSignOut(object sender, LoginStateChangedArgs e)
        {
            if (!e.IsLoggedIn)
            {
                MainThread.BeginInvokeOnMainThread(async () => await Close());
            }
        }
        #endregion

        #region navigation
        /// <summary>
        /// With pushModal the screen opens as a modal when no modal is open; inside an open modal
        /// every push lands on the modal's stack anyway.
        /// </summary>
        public Task Navigate<TViewModel>(bool animated = true, bool pushModal = false)
            where TViewModel : class, ITalvabexViewModel
        {
            if (pushModal && !_navService.ModalNavigationExists)
            {
                return _navService.NavigateModal<TViewModel>();
            }
            return _navService.Navigate<TViewModel>(animated);
        }

        /// <summary>
        /// isRootPage leaves the new page alone on its stack (the main stack keeps its tab root);
        /// isPopup opens the screen as a modal.
        /// </summary>
        public async Task Navigate<TViewModel, TParameter>(TParameter ps, bool animated = true, bool isRootPage = false, bool isPopup = false)
            where TViewModel : class, ITalvabexViewModel<TParameter>
        {
            if (isPopup)
            {
                await _navService.NavigateModal<TViewModel, TParameter>(ps);
                return;
            }
            await _navService.Navigate<TViewModel, TParameter>(ps, animated);
            if (isRootPage)
            {
                await _navService.ClearStack(includeRoot: _navService.ModalNavigationExists);
            }
        }

        public Task Navigate(string unifiedUrl) => _navService.Navigate(unifiedUrl);

        public Task NavigateModal<TViewModel>(bool allowClose = true)
            where TViewModel : class, ITalvabexViewModel
            => _navService.NavigateModal<TViewModel>(allowClose);

        public Task NavigateModal<TViewModel, TParameter>(TParameter ps, bool allowClose = true)
            where TViewModel : class, ITalvabexViewModel<TParameter>
            => _navService.NavigateModal<TViewModel, TParameter>(ps, allowClose);

        public Task SetMainPage<TViewModel>(bool wrappedInNav = false)
            where TViewModel : class, ITalvabexViewModel
            => _navService.SetMainPage<TViewModel>(wrappedInNav);

        public Task SetMainPage<TViewModel, TParameter>(TParameter parameter, bool wrappedInNav = false)
            where TViewModel : class, ITalvabexViewModel<TParameter>
            => _navService.SetMainPage<TViewModel, TParameter>(parameter, wrappedInNav);

        public Task DismissModal() => _navService.DismissModal();
        public Task ClearToRoot() => _navService.ClearToRoot();
        public void SetActiveTab(MainPageTab tab, string tag = null) => _navService.SetActiveTab(tab, tag);

        public Task<bool> Close() => _navService.Close(this);
        public Task<bool> CloseForcefully() => _navService.CloseForcefully(this);

        public async Task CloseThenGoToRequestedBy()
        {
            await Close();
            await GoToRequestedBy();
        }

        public async Task DismissModalThenGoToRequestedBy()
        {
            await DismissModal();
            await GoToRequestedBy();
        }

        /// <summary>
        /// Opens the page named by RequestedBy: tabs directly, account screens by view model, and
        /// the rest through their unified link built from RequestedByParameters.
        /// </summary>
        public async Task GoToRequestedBy()
        {
            string path = null;
            switch (RequestedBy)
            {
                case MustBeLoggedInPages.Home: SetActiveTab(MainPageTab.Home); return;
                case MustBeLoggedInPages.TheaterHome: SetActiveTab(MainPageTab.Theaters); return;
                case MustBeLoggedInPages.Loyalty:
                case MustBeLoggedInPages.MovieRewards: SetActiveTab(MainPageTab.Rewards); return;
                case MustBeLoggedInPages.YourAccount: await Navigate<YourAccountViewModel>(); return;
                case MustBeLoggedInPages.ChangeEmail: await Navigate<UpdateEmailViewModel>(); return;
                case MustBeLoggedInPages.ChangePassword: await Navigate<ChangePasswordViewModel>(); return;
                case MustBeLoggedInPages.YourAccountProfile: path = "account/profile"; break;
                case MustBeLoggedInPages.YourAccountWatchList: path = "account/watchlist"; break;
                case MustBeLoggedInPages.YourAccountPurchases: path = "account/purchases"; break;
                case MustBeLoggedInPages.EmailSubscriptions: path = "account/subscriptions"; break;
                case MustBeLoggedInPages.Subscriptions: path = "movieclub"; break;
                case MustBeLoggedInPages.OscarsMovieWeek: path = "specialevent"; break;
                case MustBeLoggedInPages.TicketQRCodeModal:
                    path = "showtime-qrcode?" + string.Join("&", (RequestedByParameters ?? new()).Select(p =>
                        Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
                    break;
                case MustBeLoggedInPages.ManageYourMembership: path = "movie-rewards?managemembership=true"; break;
                case MustBeLoggedInPages.Confirmation: path = "confirmation/" + GetRequestedByParameter("confirmationId"); break;
                case MustBeLoggedInPages.LoyaltyReward: path = "movie-rewards/loyalty-reward/" + GetRequestedByParameter("rewardId"); break;
                default: return;
            }

            await Navigate(MobileApp.Instance.AppEnvironment.BaseWebUrl.TrimEnd('/') + "/" + path);
        }

        string GetRequestedByParameter(string key)
            => RequestedByParameters != null && RequestedByParameters.TryGetValue(key, out var value) ? value : string.Empty;
        #endregion

        #region user interaction
        public void ShowProgress() => ProgressIndicator?.Show();
        public void ShowProgress(string message) => ProgressIndicator?.Show(message);
        public void DismissProgress() => ProgressIndicator?.Dismiss();
        public void ShowToast(string message) => ProgressIndicator?.ShowToast(message);

        /// <summary>
        /// Shows a toast at the top of the screen for timeout milliseconds.
        /// </summary>
        public void ShowPopToast(string message, int timeout)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await MopupService.Instance.PushAsync(new Views.TopToastPopupPage(message, timeout));
                }
                catch (Exception ex)
                {
                    MobileApp.Instance.LogException(ex);
                }
            });
        }

        public void ShowAlert(string title, string message, string buttonText = "OK")
            => ShowAlert(title, null, message, buttonText);

        /// <summary>
        /// With shouldClose the screen closes once the alert is dismissed.
        /// </summary>
        public void ShowAlert(string title, string message, bool shouldClose, string buttonText = "OK")
            => ShowAlert(title, shouldClose ? () => _ = Close() : null, message, buttonText);

        /// <summary>
        /// The alert shows on the page the user is looking at; onDismissed runs after its button is
        /// tapped. The call returns at once.
        /// </summary>
        public void ShowAlert(string title, Action onDismissed, string message, string buttonText = "OK")
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var page = _navService?.ActivePage ?? Application.Current?.MainPage;
                    if (page != null)
                    {
                        await page.DisplayAlert(title, message, buttonText);
                    }
                    onDismissed?.Invoke();
                }
                catch (Exception ex)
                {
                    MobileApp.Instance.LogException(ex);
                }
            });
        }

        /// <summary>
        /// Asks with an accept and a cancel button; onAccepted runs only when accept is tapped.
        /// The call returns at once.
        /// </summary>
        public void ShowConfirmationAlert(string title, string message, string acceptText, string cancelText, Action onAccepted)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var page = _navService?.ActivePage ?? Application.Current?.MainPage;
                    if (page != null && await page.DisplayAlert(title, message, acceptText, cancelText))
                    {
                        onAccepted?.Invoke();
                    }
                }
                catch (Exception ex)
                {
                    MobileApp.Instance.LogException(ex);
                }
            });
        }
        #endregion

        #region errors
        /// <summary>
        /// ShowAlert logs the error, dismisses progress and shows an alert (closing the screen
        /// after it when shouldClose): the service's own words when its refusal carries them (a
        /// conflict), else a generic text. InLineError shows the try-again panel instead, with texts
        /// from HandleNoConnectivity or HandleGenericError.
        /// </summary>
        public virtual void HandleException(Exception exception, string alertTitle = null, bool shouldClose = false,
            HandleExceptionType handleExceptionType = HandleExceptionType.ShowAlert)
        {
            ServiceCallException = exception;
            bool offline = MobileApp.Instance?.Mode == MobileAppMode.Offline;

            if (handleExceptionType == HandleExceptionType.InLineError)
            {
                if (offline)
                {
                    HandleNoConnectivity(alertTitle);
                }
                else
                {
                    HandleGenericError(exception, alertTitle, shouldClose, handleExceptionType);
                }
                ShowTryAgain = true;
                return;
            }

            MobileApp.Instance.LogException(exception);
            DismissProgress();
            var message = offline
                ? "You appear to be offline. Please check your network connection and try again."
                : exception is Web.Umbraco.Mobile.ApiClients.RestResourceConflict { Response.ErrorCount: > 0 } conflict
                    ? conflict.FriendlyMessage.Trim()
                    : "Something went wrong. Please try again later.";
            ShowAlert(alertTitle ?? "Error", message, shouldClose);
        }

        protected virtual void HandleNoConnectivity(string alertTitle)
        {
            TryAgainHeaderText = "No Internet Connection";
            TryAgainHelpText = "You appear to be offline. Please check your network connection and try again.";
        }

        protected virtual void HandleGenericError(Exception exception, string alertTitle, bool shouldClose,
            HandleExceptionType handleExceptionType = HandleExceptionType.ShowAlert)
        {
            MobileApp.Instance.LogException(exception);
            TryAgainHeaderText = alertTitle ?? DefaultTryAgainHeaderText;
            TryAgainHelpText = DefaultTryAgainMessageText;
        }

        /// <summary>
        /// Records the last service error (null clears it); title and message go to the trace.
        /// </summary>
        protected void SetViewModelException(Exception exception = null, string title = null, string message = null)
        {
            ServiceCallException = exception;
            if (exception != null)
            {
                Tracer?.TraceWarn(GetType().Name, $"{title}: {message} ({exception.Message})");
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// The command shows progress and sets IsBusy while it runs and hands errors to
        /// HandleException. A tap while another command of the same scope runs is ignored.
        /// canCreateOwnNetworkOperation is accepted for callers; this app has no per-command
        /// network operations.
        /// </summary>
        protected ICommand SetupAsyncCommand(Func<Task> execute, bool isBusy = true, bool showProgress = true,
            CommandCoordinatorScope CommandCoordinatorScope = CommandCoordinatorScope.Global, bool canCreateOwnNetworkOperation = true)
            => new AsyncRelayCommand(() => RunCoordinated(execute, isBusy, showProgress, CommandCoordinatorScope));

        protected ICommand SetupAsyncCommand<T>(Func<T, Task> execute, bool isBusy = true, bool showProgress = true,
            CommandCoordinatorScope CommandCoordinatorScope = CommandCoordinatorScope.Global, bool canCreateOwnNetworkOperation = true)
            => new AsyncRelayCommand<T>(arg => RunCoordinated(() => execute(arg), isBusy, showProgress, CommandCoordinatorScope));

        /// <summary>
        /// alwaysExecute runs the action even while a coordinated command is running.
        /// </summary>
        protected ICommand SetupCommand(Action execute, bool alwaysExecute = false)
            => new RelayCommand(() => RunNow(execute, alwaysExecute));

        protected ICommand SetupCommand<T>(Action<T> execute, bool alwaysExecute = false)
            => new RelayCommand<T>(arg => RunNow(() => execute(arg), alwaysExecute));

        async Task RunCoordinated(Func<Task> execute, bool isBusy, bool showProgress, CommandCoordinatorScope scope)
        {
            var gate = scope == CommandCoordinatorScope.Global ? GlobalCommandGate : _commandGate;
            if (!await gate.WaitAsync(0))
            {
                return;
            }
            try
            {
                if (isBusy) IsBusy = true;
                if (showProgress) ShowProgress();
                await execute();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                if (showProgress) DismissProgress();
                if (isBusy) IsBusy = false;
                gate.Release();
            }
        }

        void RunNow(Action execute, bool alwaysExecute)
        {
            if (!alwaysExecute && GlobalCommandGate.CurrentCount == 0)
            {
                return;
            }
            try
            {
                execute();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        #endregion

        #region property change and collections
        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            => OnPropertyChanged(propertyName);

        /// <summary>
        /// An empty property name tells bindings that every property changed.
        /// </summary>
        public void RaiseAllPropertiesChanged() => OnPropertyChanged(string.Empty);

        /// <summary>
        /// Lets the collection be changed from background threads while bound.
        /// </summary>
        protected void MakeThreadSafe(IEnumerable collection)
        {
            if (collection != null)
            {
                BindingBase.EnableCollectionSynchronization(collection, _collectionLock, (items, context, access, writeAccess) =>
                {
                    lock (context)
                    {
                        access();
                    }
                });
            }
        }

        /// <summary>
        /// Adds one loading row to ListData unless it already shows one.
        /// </summary>
        protected void AddLoadingIndicatorToListData()
        {
            ListData ??= new ListViewModel();
            if (!ListData.ListItems.OfType<LoadingIndicatorViewModel>().Any())
            {
                ListData.ListItems.Add(new LoadingIndicatorViewModel());
            }
        }

        protected void RemoveLoadingIndicators(List<object> items) => items?.RemoveAll(item => item is LoadingIndicatorViewModel);
        #endregion

        #region analytics
        public virtual void TrackTealiumPageEvents(Dictionary<string, object> extraData = null)
        {
            try
            {
                TealiumService.TrackViewEventByType(GetType(), extraData);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Sends the navigation path, e.g. "More > Guest Services > Gift Card Balance".
        /// </summary>
        protected void TrackNavigationClick(string level1, string level2 = null, string level3 = null)
        {
            try
            {
                var path = string.Join(" > ", new[] { level1, level2, level3 }.Where(x => !string.IsNullOrEmpty(x)));
                Analytics?.MeasureEvent(AnalyticsEventIds.NavigationClick,
                    new Dictionary<string, string> { { AnayticsMoreMenuParams.NavigationPath, path } });
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// The title of the page the user is looking at, or its type name when it has none.
        /// </summary>
        public string GetCurrentPageName()
        {
            var page = _navService?.ActivePage;
            return string.IsNullOrEmpty(page?.Title) ? page?.GetType().Name : page.Title;
        }
        #endregion

        #region account
        /// <summary>
        /// Asks for the biometric check when the user has turned it on; true when it passed or is
        /// not in use.
        /// </summary>
        protected async Task<bool> ValidatedUser(string reason, string cancel)
        {
            if (!await Account.Instance.ShouldUseBiometrics())
            {
                return true;
            }
            var result = await Account.Instance.BiometricVerifyAsync(reason, cancel);
            return result.Status == FingerprintAuthenticationResultStatus.Succeeded;
        }

        /// <summary>
        /// After a sign-in: a device that must be verified gets the verify modal, otherwise the
        /// user goes on to RequestedBy (closing this screen first when closeView).
        /// </summary>
        protected async Task CheckForMFAAfterSignIn(bool closeView)
        {
            if (Account.Instance.Customer?.MFADeviceVerificationRequired == true)
            {
                await NavigateModal<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(new MFAVerifyViewModel.Parameters
                {
                    verifyMode = MFAVerifyMode.DeviceOnlyVerify,
                    RequestedBy = RequestedBy,
                    RequestedByParameters = RequestedByParameters
                });
                if (closeView)
                {
                    await CloseForcefully();
                }
                return;
            }

            if (closeView)
            {
                await CloseThenGoToRequestedBy();
            }
            else
            {
                await GoToRequestedBy();
            }
        }

        /// <summary>
        /// Adds the movie to the watch list, or removes it when it is already there.
        /// </summary>
        protected async Task ToggleFavoriteMovieStatus(string title, int lanrovoId, string addedMessage = null, string removedMessage = null)
        {
            if (Account.Instance.IsMovieInWatchList(lanrovoId))
            {
                await RemoveMovieFromWatchList(title, lanrovoId, removedMessage ?? "Removed from your watch list");
                return;
            }

            await Account.Instance.AddMovieToWatchListAsync(lanrovoId);
            TrackWatchList(AnalyticsEventIds.WatchListAdded, title, lanrovoId);
            WeakReferenceMessenger.Default.Send(new WatchListChangeMessage(new(null, WatchListChangeAction.Add, lanrovoId)));
            ShowPopToast(addedMessage ?? "Added to your watch list", 2000);
        }

        /// <summary>
        /// A null message removes without a toast.
        /// </summary>
        protected async Task RemoveMovieFromWatchList(string title, int lanrovoId, string removedMessage)
        {
            try
            {
                var response = await ServiceHelper.GetService<ICustomerClient>().RemoveMovieFromWatchList(Account.Instance.Customer.Id, lanrovoId);
                if (response?.Data != true)
                {
                    ShowAlert("Watch List", "Unable to remove the movie from your watch list.", "OK");
                    return;
                }
                Account.Instance.MoviesWatchList?.RemoveAll(m => m.LanrovoId == lanrovoId);
                TrackWatchList(AnalyticsEventIds.WatchListRemoved, title, lanrovoId);
                WeakReferenceMessenger.Default.Send(new WatchListChangeMessage(new(null, WatchListChangeAction.Remove, lanrovoId)));
                if (removedMessage != null)
                {
                    ShowPopToast(removedMessage, 2000);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "Watch List");
            }
        }

        void TrackWatchList(string eventId, string title, int lanrovoId)
        {
            Analytics?.MeasureEvent(eventId, new Dictionary<string, string>
            {
                { AnalyticsWatchListParams.MovieId, lanrovoId.ToString() },
                { AnalyticsWatchListParams.MovieTitle, title ?? string.Empty },
                { AnalyticsWatchListParams.AppVersion, MobileApp.Instance.AppInfo?.AppVersion ?? string.Empty }
            });
        }

        /// <summary>
        /// The recommendation type analytics report for a recommendation text: the lower-case text
        /// before any colon, e.g. "Because you watched: Dune" gives "because you watched".
        /// </summary>
        protected static string GetRecType(string recommendationText) =>
            (recommendationText ?? string.Empty).Split(':')[0].Trim().ToLowerInvariant();

        /// <summary>
        /// Fetches the full reward, then shows it as below.
        /// </summary>
        public async Task ShowCustomerReward(LoyaltyCustomerRewardMini reward, string invokedFrom = null, bool redeemed = false)
        {
            var response = await ServiceHelper.GetService<ILoyaltyClient>().GetCustomerLoyaltyReward(Account.Instance.Customer.Id, reward.Id);
            if (response?.Data?.Reward != null)
            {
                await ShowCustomerReward(response.Data.Reward, invokedFrom, redeemed || reward.HasBeenRedeemed);
            }
        }

        public Task ShowCustomerReward(LoyaltyRedemption redemption, string invokedFrom = null)
            => ShowCustomerReward(redemption.Reward, invokedFrom, true);

        /// <summary>
        /// A redeemed online-code, link or hosted reward opens its code, link or confirmation screen;
        /// every other reward opens the redeem screen, which also shows a reward's redeemed state.
        /// </summary>
        public async Task ShowCustomerReward(LoyaltyCustomerReward reward, string invokedFrom = null, bool redeemed = false)
        {
            var json = JsonConvert.SerializeObject(reward);
            if (redeemed || reward.HasBeenRedeemed)
            {
                switch (reward.Type)
                {
                    case Framework.Enums.Loyalty.RewardType.OnlineCode:
                        await LoyaltyOnlineCodeViewModel.Show(this, new LoyaltyOnlineCodeViewModel.Parameters { Reward = json, InvokedFrom = invokedFrom });
                        return;
                    case Framework.Enums.Loyalty.RewardType.Link:
                        await LoyaltyLinkViewModel.Show(this, new LoyaltyLinkViewModel.Parameters { Reward = json, InvokedFrom = invokedFrom });
                        return;
                    case Framework.Enums.Loyalty.RewardType.HostedReward:
                        await Navigate<LoyaltyHostedRewardConfirmationViewModel, LoyaltyHostedRewardConfirmationViewModel.Parameters>(new LoyaltyHostedRewardConfirmationViewModel.Parameters { CustomerReward = json, InvokedFrom = invokedFrom });
                        return;
                }
            }
            await Navigate<LoyaltyRedeemViewModel, LoyaltyRedeemViewModel.Parameters>(new LoyaltyRedeemViewModel.Parameters { CustomerReward = json, InvokedFrom = invokedFrom });
        }
        #endregion
    }

    // The ViewModel type you will bind to a View
    public abstract class TalvabexViewModel<TParameter> : TalvabexViewModel, ITalvabexViewModel<TParameter>
    {
        /// <summary>
        /// Derived view models receive their navigation argument here, typed by TParameter.
        /// </summary>
        public abstract void Prepare(TParameter parameter);
    }
}

/*
 * Shows a customer's orders for one of three filters (all purchases, recurring payments or
 * upcoming tickets) as day groups split into an upcoming section and a past section. Prepare picks
 * the filter and title. Initialize turns ticket and concession confirmations stored on the device
 * into transaction view models, then LoadData fetches the first page from the customer client or
 * the account. Each page goes through a BuildViewModels overload, is merged with device
 * transactions not yet shown when the filter is All, and is grouped by day in
 * CreatedGroupedTransactions, which appends to the grouped collections and the ListData items.
 * Paging state lives in _skipCount, HasLoadedAllData and RemainingItemsThreshold, and LoadMoreData
 * adds pages once IsInitialized is set. Purchase, refund, app-resume and page-close messages
 * trigger refreshes or closing until Stop unregisters them.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Extensions;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class TransactionsViewModel : TalvabexViewModel<TransactionsViewModel.Parameters>
    {
        #region declarations
        private readonly ICustomerClient _customerClient;
        [ObservableProperty]
        private bool _hasNoTransactions;
        [ObservableProperty]
        private bool _showTransactions;
        [ObservableProperty]
        private ObservableRangeCollection<GroupedTransactionsViewModel> _futureGroupedTransactions;
        [ObservableProperty]
        private ObservableRangeCollection<GroupedTransactionsViewModel> _pastGroupedTransactions;
        /// <summary>
        /// Bound threshold for loading more items: it is set to REMAINING_ITEMS_THRESHOLD while
        /// more pages exist, and to -1 once all data is loaded or a load fails.
        /// </summary>
        [ObservableProperty]
        private int _remainingItemsThreshold;
        /// <summary>
        /// Page size requested from the server. A page with fewer than this many confirmations
        /// marks the end of the data.
        /// </summary>
        private const int TAKE_COUNT = 25;
        private const int REMAINING_ITEMS_THRESHOLD = 4; //preload more items when user gets this close to end of list
        /// <summary>
        /// Number of server confirmations received so far. It is passed as the skip of the next
        /// page request and is reset only by LoadData.
        /// </summary>
        private int _skipCount;
        /// <summary>
        /// Set when a load throws, so that the next successful load can restore the paging
        /// threshold that the failure set to -1.
        /// </summary>
        private bool _didServiceCallFail;
        [ObservableProperty]
        private bool _hasLoadedAllData;
        /// <summary>
        /// Every ticket showtime and concession stored on this device, sorted by CompareItemDate
        /// and rebuilt each time Initialize runs.
        /// </summary>
        private List<TransactionViewModel> _originalDeviceTransactions;
        /// <summary>
        /// Device transactions not yet shown. An entry is removed when the server returns the same
        /// confirmation number or when it is merged into a page.
        /// </summary>
        private List<TransactionViewModel> _unmergedDeviceTransactions;
        /// <summary>
        /// Scratch list of headers and groups built by each CreatedGroupedTransactions call before
        /// it is appended to the ListData items.
        /// </summary>
        private List<Object> _listViewModels = new List<Object>();
        /// <summary>
        /// Chosen in Prepare. It decides which service is called, whether device transactions are
        /// merged, and the title, analytics and empty-message texts.
        /// </summary>
        private DisplayFilter _displayFilter;
        private String _upcomingSectionHeader = "Upcoming Tickets & Orders";
        private String _pastSectionHeader = "Past Tickets & Orders";
        #endregion

        /// <summary>
        /// Creates empty collections so the count-based properties work before the first load, and
        /// registers the messages that Stop later unregisters.
        /// </summary>
        public TransactionsViewModel(ICustomerClient customerClient)
        {
            _customerClient = customerClient;
            ListData = new ListViewModel();
            _originalDeviceTransactions = new List<TransactionViewModel>();
            _unmergedDeviceTransactions = new List<TransactionViewModel>();
            FutureGroupedTransactions = new ObservableRangeCollection<GroupedTransactionsViewModel>();
            // Also applied to each new grouped collection that CreatedGroupedTransactions creates
            // when it re-sorts.
            MakeThreadSafe(FutureGroupedTransactions);
            PastGroupedTransactions = new ObservableRangeCollection<GroupedTransactionsViewModel>();
            MakeThreadSafe(PastGroupedTransactions);
            _remainingItemsThreshold = REMAINING_ITEMS_THRESHOLD;

            // Try again calls ReloadData, which keeps the groups already shown and the current
            // skip count.
            TryAgainCommand = SetupAsyncCommand(async () => await ReloadData(), false);
            WeakReferenceMessenger.Default.Register<TicketRefundMessage>(this, OnTicketRefund);
            WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);

            WeakReferenceMessenger.Default.Register<TicketPurchasedMessage>(this, OnPurchase);

            WeakReferenceMessenger.Default.Register<ClosePageMessage>(this, OnClosePageMessage);
        }

        #region properties
        /// <summary>
        /// Refreshes after a purchase unless a load already has IsBusy set. The finally block
        /// clears IsBusy in either case, so IsBusy is false when this handler returns.
        /// </summary>
        private async void OnPurchase(object r, TicketPurchasedMessage msg)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    await Refresh();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A refund's outcome is known only after returning to the app, so a resume triggers a
        /// refresh only while TriedToRefund is set; Refresh clears the flag.
        /// </summary>
        private async void OnAppLifeCycleEvent(object reciepient, AppLifeCycleEventMessage msg)
        {
            if (msg.EventThatHappened == AppLifeCycleEvent.OnResume && TriedToRefund == true)
            {
                await Refresh();
            }
        }

        /// <summary>
        /// Set by OnTicketRefund and cleared at the start of Refresh.
        /// </summary>
        public bool TriedToRefund { get; private set; }
        /// <summary>
        /// These read the grouped collections, so their values follow those collections, and
        /// listeners learn of changes through the property-changed calls made after each load.
        /// </summary>
        public bool ShowUpcomingOrders => FutureGroupedTransactions.Count > 0;
        public bool ShowPastOrders => PastGroupedTransactions.Count > 0;
        public bool HasTransactions => ShowUpcomingOrders || ShowPastOrders;

        public enum DisplayFilter
        {
            All,
            Recurring,
            UpcomingTickets
        }

        public class Parameters
        {
            public DisplayFilter DisplayFilter { get; set; }
        }
        #endregion

        #region commands
        [RelayCommand]
        public async Task Register()
        {
            await Navigate<RegisterViewModel>();
        }

        [RelayCommand]
        public async Task SignIn()
        {
            await Navigate<SignInViewModel>();
        }
        #endregion

        #region methods
        /// <summary>
        /// Example: with UpcomingTickets and a signed-out user the result is "No upcoming tickets
        /// were found for this account." followed by the sign-in hint. With All it is just "No
        /// recent transactions were found for this account."
        /// </summary>
        public string EmptyViewMessage
        {
            get
            {
                string viewName = string.Empty;
                switch (_displayFilter)
                {
                    case DisplayFilter.All:
                        viewName = "recent transactions";
                        break;
                    case DisplayFilter.Recurring:
                        viewName = "recurring payments";
                        break;
                    case DisplayFilter.UpcomingTickets:
                        viewName = "upcoming tickets";
                        break;
                }
                string message = $"No {viewName} were found for this account.";
                if (ShouldShowSignedOutViews)
                {
                    message += " If you have upcoming tickets purchased using another device, sign in or create an account to view them here.";
                }

                return message;
            }
        }

        /// <summary>
        /// The signed-out views apply only to the UpcomingTickets filter.
        /// ShouldShowSignedOutViewsTickets also requires at least one group to show.
        /// </summary>
        public bool ShouldShowSignedOutViews => !Account.Instance.IsLoggedIn && _displayFilter == DisplayFilter.UpcomingTickets;
        public bool ShouldShowSignedOutViewsTickets => ShouldShowSignedOutViews && HasTransactions;
        /// <summary>
        /// Tells the error handlers whether device transactions exist for the current filter.
        /// Recurring reports none, since device transactions are built only from ticket and
        /// concession confirmations.
        /// </summary>
        private bool HasAnyDeviceTransactions
        {
            get
            {
                switch (_displayFilter)
                {
                    case DisplayFilter.All:
                    case DisplayFilter.UpcomingTickets:
                        return _originalDeviceTransactions.Any();
                    case DisplayFilter.Recurring:
                        return false;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Triggered by the list's remaining-items threshold. It is ignored until Initialize has
        /// finished its first load; after that it fetches the page at _skipCount and adds it to
        /// what is already shown.
        /// </summary>
        [RelayCommand]
        async Task LoadMoreData()
        {
            if (!IsInitialized)
                return;
            Tracer.TraceDebug(nameof(TransactionsViewModel), "LoadMoreData");
            await LoadDataHelper();
        }

        /// <summary>
        /// Stores the filter that Initialize, LoadDataHelper and the item view models use, sets the
        /// page title for that filter and records the analytics screen view.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            _displayFilter = parameter.DisplayFilter;
            switch (_displayFilter)
            {
                case DisplayFilter.All:
                    Title = "All Orders";
                    break;
                case DisplayFilter.Recurring:
                    Title = "Recurring Payments";
                    break;
                case DisplayFilter.UpcomingTickets:
                    Title = "Upcoming Tickets";
                    break;
            }

            MeasureAnalyticsScreen();
        }

        /// <summary>
        /// Subscribes to login changes (removed again in Stop), then builds the device transactions
        /// before the first LoadData so MergeDeviceTransactions has them for page one.
        /// IsInitialized is set only after that load, which is what enables LoadMoreData.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            Account.Instance.LoginStateChanged += OnLoginStateChanged;

            List<TicketConfirmation> localTicketConfirmations = Account.Instance.GetLocalTicketConfirmations(true);
            List<ConcessionConfirmation> localConcessionConfirmations = Account.Instance.GetLocalConcessionsConfirmations(true);

            // Build mini confirmations from local ones.
            List<TicketConfirmationMini> localTicketConfirmationsAsMini = new List<TicketConfirmationMini>();
            foreach (var localTicketConfirmation in localTicketConfirmations)
            {
                localTicketConfirmationsAsMini.Add(localTicketConfirmation.ToTicketConfirmationMini());
            }

            List<ConcessionConfirmationMini> concessionConfirmationsMini = new List<ConcessionConfirmationMini>();
            foreach (var concessions in localConcessionConfirmations)
            {
                concessionConfirmationsMini.Add(concessions.ToMiniConcessionConfirmation());
            }
            localConcessionConfirmations = null;

            _originalDeviceTransactions = new List<TransactionViewModel>();

            // Builds view models and sorts them out by time.
            foreach (var tickets in localTicketConfirmationsAsMini)
            {
                // One view model per showtime: a confirmation with two showtimes yields two device
                // transactions that share one confirmation number.
                foreach (var showtime in tickets.ShowtimeMinis)
                {
                    _originalDeviceTransactions.Add(new TicketMiniTransactionViewModel(tickets, showtime, _displayFilter));
                }
            }

            foreach (var concessions in concessionConfirmationsMini)
            {
                _originalDeviceTransactions.Add(new SIATTransactionViewModel(concessions, _displayFilter));
            }

            // Sorted into the same CompareItemDate order as server pages, which
            // MergeDeviceTransactions relies on when it takes entries from the front.
            _originalDeviceTransactions.Sort(TransactionViewModel.CompareItemDate);

            // A copy, so merging removes entries without touching the full device list that
            // HasAnyDeviceTransactions checks.
            _unmergedDeviceTransactions = new List<TransactionViewModel>(_originalDeviceTransactions);
            await LoadData();

            IsInitialized = true;
        }

        /// <summary>
        /// Undoes the subscriptions made in the constructor and in Initialize, so the messenger and
        /// Account stop calling into this view model.
        /// </summary>
        public override void Stop()
        {
            Account.Instance.LoginStateChanged -= OnLoginStateChanged;

            // Tears down messaging.
            WeakReferenceMessenger.Default.UnregisterAll(this);

            base.Stop();
        }

        /// <summary>
        /// Reloads from the first page because the signed-in customer changed, then re-raises all
        /// bindings, including the signed-out views.
        /// </summary>
        private async void OnLoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            await LoadData();
            RaiseAllPropertiesChanged();
        }

        private async Task LoadData()
        {
            // A fresh load starts from the first page, with paging on and no groups of an earlier
            // load. ReloadData keeps _skipCount, so "try again" retries the page that failed.
            _skipCount = 0;
            RemainingItemsThreshold = REMAINING_ITEMS_THRESHOLD;
            FutureGroupedTransactions.Clear();
            PastGroupedTransactions.Clear();
            ListData.ListItems.Clear();
            await LoadDataHelper();
        }

        private async Task ReloadData()
        {
            ListData.ListItems.Clear();
            await LoadDataHelper();
        }

        /// <summary>
        /// Fetches the page at _skipCount for the current filter, updates the paging state, merges
        /// device transactions for All, and appends the result as day groups. On failure, paging is
        /// turned off and the inline error texts are set through HandleException. The finally block
        /// clears the busy state and raises property changes after every attempt.
        /// </summary>
        private async Task LoadDataHelper()
        {
            IsBusy = true;
            ShowTryAgain = false;
            ShowProgress();
            try
            {
                List<TransactionViewModel> mergedViewModels = null;
                switch (_displayFilter)
                {
                    case DisplayFilter.All:
                        // The end test counts confirmations, not view models. Example: 10 tickets,
                        // 5 subscriptions and 10 concessions total 25, which is not below
                        // TAKE_COUNT, so more pages remain and _skipCount goes from 0 to 25. A
                        // next page of 12 marks all data loaded and leaves _skipCount at 37.
                        var purchaseHistory = await _customerClient.PurchaseHistoryMini(Account.Instance.Customer.Id, _skipCount, TAKE_COUNT);
                        _hasLoadedAllData = (purchaseHistory.Data.TicketConfirmationMinis.Count +
                            purchaseHistory.Data.SubscriptionConfirmationMinis.Count +
                            purchaseHistory.Data.ConcessionConfirmationMinis.Count) < TAKE_COUNT;
                        _skipCount += purchaseHistory.Data.TicketConfirmationMinis.Count +
                            purchaseHistory.Data.SubscriptionConfirmationMinis.Count +
                            purchaseHistory.Data.ConcessionConfirmationMinis.Count;
                        mergedViewModels = BuildViewModels(purchaseHistory.Data);
                        break;
                    case DisplayFilter.Recurring:
                        // Same paging rule, counting recurring payments only.
                        var recurringPayments = await _customerClient.GetRecurringPaymentsMini(Account.Instance.Customer.Id, _skipCount, TAKE_COUNT);
                        _hasLoadedAllData = recurringPayments.Data.Count < TAKE_COUNT;
                        _skipCount += recurringPayments.Data.Count;
                        mergedViewModels = BuildViewModels(recurringPayments.Data);
                        break;
                    case DisplayFilter.UpcomingTickets:
                        // Upcoming tickets come back in one call, so paging ends after the first
                        // load. The BuildViewModels overload is picked by the returned type.
                        var upcomingOrders = await Account.Instance.GetUpcomingTickets(true);
                        _hasLoadedAllData = true;
                        mergedViewModels = BuildViewModels(upcomingOrders);
                        break;
                }
                // Once all data is in, paging stays off until LoadData restores the threshold.
                if (_hasLoadedAllData)
                {
                    Tracer.TraceDebug(nameof(TransactionsViewModel), nameof(LoadDataHelper) + ": disabling paging because all data has been loaded");
                    RemainingItemsThreshold = -1; // disable paging
                }
                // After a failed load has set the threshold to -1, a successful load turns paging
                // back on unless the data is already complete.
                if (_didServiceCallFail)
                {
                    _didServiceCallFail = false;
                    if (!_hasLoadedAllData)
                    {
                        RemainingItemsThreshold = REMAINING_ITEMS_THRESHOLD;
                    }
                }

                switch (_displayFilter)
                {
                    case DisplayFilter.All:
                        // Only the All filter mixes in device transactions; the other filters show
                        // server data alone.
                        MergeDeviceTransactions(mergedViewModels);
                        break;
                    case DisplayFilter.Recurring:
                    case DisplayFilter.UpcomingTickets:
                        break;
                }

                CreatedGroupedTransactions(mergedViewModels);

                // When this load leaves no groups, the empty view is shown instead of the list.
                if (!HasTransactions)
                {
                    HasNoTransactions = true;
                    ShowTransactions = false;
                }
            }
            catch (Exception e)
            {
                // Lets the next successful load restore paging.
                _didServiceCallFail = true;
                RemainingItemsThreshold = -1; // disable paging
                HandleException(e, "Failed to load transactions", false, HandleExceptionType.ShowAlert);
                ShowTryAgain = true;
                // The list stays visible when device transactions exist for the filter, which
                // matches the error texts saying that only device transactions can be displayed.
                ShowTransactions = HasAnyDeviceTransactions;
            }
            finally
            {
                IsBusy = false;

                DismissProgress();
                // Raised after success and failure alike, so the count-based and signed-out
                // properties are read again.
                RaiseAllPropertiesChanged();
                RaisePropertyChanged(nameof(ShouldShowSignedOutViews));
                RaisePropertyChanged(nameof(ShouldShowSignedOutViewsTickets));
            }
        }

        /// <summary>
        /// Splits a page into upcoming and past transactions and groups each run of items that
        /// share a calendar date. The page arrives sorted by CompareItemDate, so equal dates are
        /// adjacent, and the 1900 start date makes the first item open a group. Example: items
        /// dated 5 May, 5 May and 6 May give one group of two and one group of one.
        /// </summary>
        private void CreatedGroupedTransactions(List<TransactionViewModel> combinedTransactions)
        {
            _listViewModels.Clear();
            DateTime currentDate = new DateTime(1900, 1, 1);
            GroupedTransactionsViewModel futureGroup = new GroupedTransactionsViewModel(currentDate);
            GroupedTransactionsViewModel pastGroup = new GroupedTransactionsViewModel(currentDate);

            DateTime todayDate = DateTime.Today.Date;
            // Refunds count as past even when dated today or later. The two conditions are exact
            // complements, so each item lands in exactly one section. The upcoming test compares
            // dates only, so an item later today counts as upcoming.
            List<TransactionViewModel> futureTransactions = combinedTransactions.FindAll(x => x.ItemDate.Date >= todayDate && x.IsRefund == false);
            List<TransactionViewModel> pastTransactions = combinedTransactions.FindAll(x => x.ItemDate < todayDate ||  x.IsRefund == true);

            foreach (var futureObj in futureTransactions)
            {
                if (currentDate.Date != futureObj.ItemDate.Date)
                {
                    currentDate = futureObj.ItemDate;
                    futureGroup = new GroupedTransactionsViewModel(currentDate);
                    futureGroup.GrpTransactions.Add(futureObj);
                    FutureGroupedTransactions.Add(futureGroup);
                }
                else
                {
                    futureGroup.GrpTransactions.Add(futureObj);
                }
            }

            // Reset so the first past item opens a new group instead of joining the last upcoming
            // group.
            currentDate = new DateTime(1900, 1, 1);
            foreach (var pastObj in pastTransactions)
            {
                if (currentDate.Date != pastObj.ItemDate.Date)
                {
                    currentDate = pastObj.ItemDate;
                    pastGroup = new GroupedTransactionsViewModel(currentDate);
                    pastGroup.GrpTransactions.Add(pastObj);
                    PastGroupedTransactions.Add(pastGroup);
                }
                else
                {
                    pastGroup.GrpTransactions.Add(pastObj);
                }
            }

            // Groups are appended on every page load and the collections are cleared only by a
            // fresh load (LoadData), so later pages can add groups out of order. A new collection
            // replaces the old one, so MakeThreadSafe has to be applied to it again.
            if (FutureGroupedTransactions.Count > 1)
            {
                List<GroupedTransactionsViewModel> sortedFutureTransactions = FutureGroupedTransactions.ToList();
                // CompareGroupDate decides the order of the rebuilt collection. Past groups keep
                // the order in which they were added.
                sortedFutureTransactions.Sort(GroupedTransactionsViewModel.CompareGroupDate);
                FutureGroupedTransactions = new ObservableRangeCollection<GroupedTransactionsViewModel>(sortedFutureTransactions);
                MakeThreadSafe(FutureGroupedTransactions);
            }

            // The header is only added when the list is empty, meaning on the first page. Later
            // pages append only the past groups that the list does not hold yet.
            if (FutureGroupedTransactions.Count > 0 && ListData.ListItems.Count < 1)
            {
                _listViewModels.Add(new SectionHeaderViewModel() { SectionHeaderText = _upcomingSectionHeader });
                _listViewModels.AddRange(FutureGroupedTransactions);
            }

            if (PastGroupedTransactions.Count > 0)
            {
                if (ListData.ListItems.Count < 1)
                    _listViewModels.Add(new SectionHeaderViewModel() { SectionHeaderText = _pastSectionHeader });
                // Groups already in the list are filtered out, so a past group added on an earlier
                // page is not listed twice.
                _listViewModels.AddRange(PastGroupedTransactions.Where(g => !ListData.ListItems.Contains(g)));
            }

            // Appends to the list: items from earlier pages stay, and only the headers and groups
            // gathered in this call are added.
            ListData.ListItems?.AddRange(_listViewModels, NotifyCollectionChangedAction.Add);
        }

        public override void HandleException(Exception exception, string alertTitle = null, bool shouldClose = false,
            HandleExceptionType handleExceptionType = HandleExceptionType.ShowAlert)
        {
            // use line error so will call HandleNoConnectivity or HandleGenericError. no need to dissomiss progress here because caller will do it
            base.HandleException(exception, alertTitle, shouldClose, HandleExceptionType.InLineError);
        }

        /// <summary>
        /// Sets the try-again texts for a lost connection. The header is blanked when device
        /// transactions can still be shown.
        /// </summary>
        protected override void HandleNoConnectivity(string alertTitle)
        {
            SetTryAgainHeaderText("No Internet Connection");
            TryAgainHelpText = "You appear to be offline, and only transactions from this device can be displayed. Please check your network connection and try again.";
        }

        /// <summary>
        /// Logs the exception before setting the generic try-again texts.
        /// </summary>
        protected override void HandleGenericError(Exception exception, string alertTitle, bool shouldClose,
            HandleExceptionType handleExceptionType = HandleExceptionType.ShowAlert)
        {
            MobileApp.Instance.LogException(exception);
            SetTryAgainHeaderText("Unable to Connect");
            TryAgainHelpText = "We were unable to download your transaction history, and only transactions from this device can be displayed.";
        }

        private void SetTryAgainHeaderText(string headerText)
        {
            TryAgainHeaderText = HasAnyDeviceTransactions ? string.Empty : headerText;
        }

        #region create view models from service results
        /// <summary>
        /// Builds one ticket view model per showtime, skipping any later confirmation whose number
        /// is already present. It then adds concession and subscription view models and sorts
        /// everything by CompareItemDate. Example: confirmations A (two showtimes), B (one) and A
        /// again give three ticket items, and the second A is discarded.
        /// </summary>
        private List<TransactionViewModel> BuildViewModels(PurchaseHistoryMini data)
        {
            List<TransactionViewModel> ticketViewModels = new List<TransactionViewModel>();
            foreach (TicketConfirmationMini dc in data.TicketConfirmationMinis)
            {
                if (!ticketViewModels.Any(x => x.ConfirmationNumber == dc.Confirmation))
                {
                    foreach (var showtimeMini in dc.ShowtimeMinis)
                    {
                        ticketViewModels.Add(new TicketMiniTransactionViewModel(dc, showtimeMini, _displayFilter));
                    }
                }
                else
                {
                    Tracer.TraceDebug(nameof(TransactionsViewModel), $"{nameof(BuildViewModels)}: duplicate confirmation {dc.Confirmation} discarded.");
                }
            }

            var siatViewModels = data.ConcessionConfirmationMinis.Select(sc => new SIATTransactionViewModel(sc, _displayFilter)).Cast<TransactionViewModel>();
            var subscriptionViewModels = data.SubscriptionConfirmationMinis.Select(sc => new SubscriptionTransactionViewModel(sc)).Cast<TransactionViewModel>();

            Tracer.TraceDebug(nameof(TransactionsViewModel), $"{nameof(BuildViewModels)}: tickets={(ticketViewModels?.Count() ?? 0)}, SIAT={(siatViewModels?.Count() ?? 0)} subscriptions={(subscriptionViewModels?.Count() ?? 0)}");

            var combinedList = siatViewModels.Concat(subscriptionViewModels).ToList();
            var mergedViewModels = ticketViewModels.Concat(combinedList).ToList();
            mergedViewModels.Sort(TransactionViewModel.CompareItemDate);

            return mergedViewModels;
        }

        /// <summary>
        /// Same as the purchase-history overload, but without subscriptions.
        /// </summary>
        private List<TransactionViewModel> BuildViewModels(MyConfirmatonMinisResponse data)
        {
            List<TransactionViewModel> ticketViewModels = new List<TransactionViewModel>();
            foreach (TicketConfirmationMini dc in data.TicketConfirmationMinis)
            {
                if (!ticketViewModels.Any(x => x.ConfirmationNumber == dc.Confirmation))
                {
                    foreach (var showtimeMini in dc.ShowtimeMinis)
                    {
                        ticketViewModels.Add(new TicketMiniTransactionViewModel(dc, showtimeMini, _displayFilter));
                    }
                }
                else
                {
                    Tracer.TraceDebug(nameof(TransactionsViewModel), $"{nameof(BuildViewModels)}: duplicate confirmation {dc.Confirmation} discarded.");
                }
            }

            var siatViewModels = data.ConcessionConfirmationMinis.Select(sc => new SIATTransactionViewModel(sc, _displayFilter)).Cast<TransactionViewModel>();

            Tracer.TraceDebug(nameof(TransactionsViewModel), $"{nameof(BuildViewModels)}: tickets={(ticketViewModels?.Count() ?? 0)}, SIAT={(siatViewModels?.Count() ?? 0)}");

            var mergedViewModels = ticketViewModels.Concat(siatViewModels).ToList();
            mergedViewModels.Sort(TransactionViewModel.CompareItemDate);

            return mergedViewModels;
        }

        /// <summary>
        /// Recurring payments only: no duplicate check, just mapping and sorting.
        /// </summary>
        private List<TransactionViewModel> BuildViewModels(List<SubscriptionConfirmationMini> data)
        {
            var subscriptionViewModels = data.Select(sc => new SubscriptionTransactionViewModel(sc)).Cast<TransactionViewModel>();
            Tracer.TraceDebug(nameof(TransactionsViewModel), $"{nameof(BuildViewModels)}: subscriptions={subscriptionViewModels.Count()}");

            var subscriptionsSorted = subscriptionViewModels.ToList();
            subscriptionsSorted.Sort(TransactionViewModel.CompareItemDate);

            return subscriptionsSorted;
        }

        /// <summary>
        /// Ticket-only variant with the same per-showtime expansion and duplicate check.
        /// </summary>
        private List<TransactionViewModel> BuildViewModels(List<TicketConfirmationMini> data)
        {
            var ticketViewModels = new List<TransactionViewModel>();
            foreach (var confirmation in data)
            {
                if (!ticketViewModels.Any(x => x.ConfirmationNumber == confirmation.Confirmation))
                {
                    foreach (var showtimeMini in confirmation.ShowtimeMinis)
                    {
                        ticketViewModels.Add(new TicketMiniTransactionViewModel(confirmation, showtimeMini, _displayFilter));
                    }
                }
                else
                {
                    Tracer.TraceDebug(nameof(TransactionsViewModel), $"{nameof(BuildViewModels)}: duplicate confirmation {confirmation.Confirmation} discarded.");
                }

            }

            Tracer.TraceDebug(nameof(TransactionsViewModel), $"{nameof(BuildViewModels)}: tickets={ticketViewModels.Count()}");
            ticketViewModels.Sort(TransactionViewModel.CompareItemDate);

            return ticketViewModels.ToList();
        }
        #endregion

        #region merge device view models into service response
        /// <summary>
        /// Inserts device transactions into a server page in CompareItemDate order. Entries that
        /// sort after the page's last item are held back so they appear with a later page. Example:
        /// if the page ends with an item from 3 March and the next device item sorts after it,
        /// merging stops and that item waits for the next page.
        /// </summary>
        private void MergeDeviceTransactions(List<TransactionViewModel> mergedViewModels)
        {
            // first remove any unmerged device transactions that are in the mergedViewModels, to prevent duplicates
            _unmergedDeviceTransactions = _unmergedDeviceTransactions.Where(dt => mergedViewModels.Find(vm => vm.ConfirmationNumber == dt.ConfirmationNumber) == null).ToList();

            // then merge any unmerged device transactions into the mergedViewModels, as early as chronologically possible
            if (!_unmergedDeviceTransactions.Any())
                return;

            // Once the server has no more pages (an empty page included), every device
            // transaction left belongs on this one.
            TransactionViewModel lastTransaction = mergedViewModels.LastOrDefault();
            while (_unmergedDeviceTransactions.Any())
            {
                // Takes entries from the front because the list is sorted; once one entry is held
                // back, every entry after it is held back too.
                TransactionViewModel deviceTransaction = _unmergedDeviceTransactions[0];
                if (!_hasLoadedAllData && TransactionViewModel.CompareItemDate(deviceTransaction, lastTransaction) > 0)
                    break; // device transaction is older than our last server transaction, stop merging

                mergedViewModels.Add(deviceTransaction);
                _unmergedDeviceTransactions.RemoveAt(0);
            }

            // Merged entries were appended at the end, so the page is sorted again before
            // grouping.
            mergedViewModels.Sort(TransactionViewModel.CompareItemDate);
        }
        #endregion

        /// <summary>
        /// Records the screen in Analytics and TealiumService under the name for the current
        /// filter.
        /// </summary>
        private void MeasureAnalyticsScreen()
        {
            switch (_displayFilter)
            {
                case DisplayFilter.Recurring:
                    Analytics.MeasureScreen(AnalyticsScreenNames.RecurringPayments);
                    TealiumService.TrackViewEventByPageName("recurring payments", null);
                    break;
                case DisplayFilter.UpcomingTickets:
                    Analytics.MeasureScreen(AnalyticsScreenNames.MyTickets);
                    TealiumService.TrackViewEventByPageName("upcoming tickets and orders", null);
                    break;
                case DisplayFilter.All:
                    Analytics.MeasureScreen(AnalyticsScreenNames.MyPurchases);
                    TealiumService.TrackViewEventByPageName("all orders", null);
                    break;
            }
        }

        private void OnTicketRefund(object r, TicketRefundMessage msg)
        {
            // Refunds can take time to process on the POS end so we need to wait to hit servce after return from POS to know if it was successful
            TriedToRefund = true;
        }

        /// <summary>
        /// Clears the refund flag first so a later resume does not refresh again, then reloads from
        /// the first page and re-raises all bindings.
        /// </summary>
        public async Task Refresh()
        {
            TriedToRefund = false;

            FutureGroupedTransactions.Clear();
            PastGroupedTransactions.Clear();

            await LoadData();
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Closes the page on request. Any exception from Close is logged here, since it would
        /// otherwise escape this async void handler.
        /// </summary>
        private async void OnClosePageMessage(object r, ClosePageMessage msg)
        {
            try
            {
                await Close();
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        #endregion
    }
}

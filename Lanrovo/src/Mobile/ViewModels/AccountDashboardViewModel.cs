/*
 * Holds the signed-in member's dashboard card and rebuilds it in RequestUpdate. RequestUpdate
 * refreshes the account summary held by Account, starts the coupon and gift card requests, loads
 * today's ticket and food confirmations, and then collects the two pending requests. Initialize
 * removes any earlier login handler and message registrations before it adds them again, and Stop
 * removes them. A purchase, a redemption, a gift card or a sign-in change therefore reloads the
 * card, and a refresh message only re-raises the bindings. The loaded tickets, food orders,
 * coupons and gift cards are handed in full to the barcode screen, so the member can swipe between
 * them there.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using TicketType = Lanrovo.Mobile.ViewModels.TicketBarcodeScanViewModel.TicketType;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The signed-in member's card: name, program, points, rewards, credits and today's tickets, with
/// the ticket, coupon, gift card and pass sections under it. One instance is shared by the home,
/// account and rewards screens, which call RequestUpdate to reload it.
/// </summary>
public partial class AccountDashboardViewModel : TalvabexViewModel
{
    readonly ICustomerClient _customerClient;
    readonly ILoyaltyClient _loyaltyClient;
    /// <summary>
    /// Today's food orders. Only ShowBarcodes reads them, so they are kept as a plain list, and
    /// SetTickets replaces it as a whole.
    /// </summary>
    List<ConcessionConfirmationMiniViewModel> _siatOrders = new();

    /// <summary>
    /// The four counts are null until the first load and go back to null on sign-out, and their
    /// string forms then show "--". Points are formatted with N0, which uses the current culture's
    /// group separator (12345 shows as 12,345 in en-US).
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(PointsAvailableString))] int? pointsAvailable;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(PassesAvailableString))] int? passesAvailable;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(TicketsAvailableString))] int? ticketsAvailable;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(TotalRedeemedRewardsCountString))] int? totalRedeemedRewardsCount;
    [ObservableProperty] List<ExpirationMessage> expirationMessages = new();
    [ObservableProperty] bool showAccountItems;
    [ObservableProperty] ObservableCollection<ConfirmationShowtimeMiniViewModel> ticketShowtimes = new();
    /// <summary>
    /// Ticket showtimes and food orders merged into one list whose items have different types,
    /// hence object. DisplayYourTickets follows its count.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(DisplayYourTickets))] List<object> combinedConfirmationViewModels = new();
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowCouponRewards))] List<LoyaltyCustomerRewardMiniViewModel> couponRewardMinis = new();
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowGiftCards))] List<GiftCard> giftCards = new();
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowDFBPasses))] List<DFBOscarWeekPassesViewModel> yourPassesViewModels = new();

    /// <summary>
    /// SetTickets gives the countdown its own collection of today's showtimes, separate from
    /// TicketShowtimes.
    /// </summary>
    public TalvabexCountDownViewModel CountDownViewModel { get; } = new();

    /// <summary>
    /// Set when a refund was started from a ticket here; the view reloads on the next resume.
    /// </summary>
    public bool TriedToRefund { get; set; }

    /// <summary>
    /// Gates RequestUpdate: when Account.Instance is null or signed out, every section is emptied
    /// instead of loaded.
    /// </summary>
    public bool ShowDashboard => Account.Instance?.IsLoggedIn == true;
    /// <summary>
    /// A missing first or last name leaves only the other name, and trimming removes the extra
    /// space. With no customer the two nulls give " ", which trims to an empty string.
    /// </summary>
    public string CustomerFullName => $"{Account.Instance.Customer?.FirstName} {Account.Instance.Customer?.LastName}".Trim();
    public string CustomerId => Account.Instance.Customer?.Id.ToString() ?? string.Empty;
    public string DashProgramDisplayName => Account.Instance.CustomerAcctStatus?.HasSubscriptionMembership == true ? CustomerProgramDisplayName : "Movie Rewards Member";

    /// <summary>
    /// Paused, on hold or a failed payment; empty for a member in good standing.
    /// </summary>
    public string CustomerAccountDashStatus
    {
        // The checks run in order, so an account that is both paused and on hold shows "Paused".
        // "Payment Issue" appears only when the account is neither paused nor on hold.
        get
        {
            var status = Account.Instance.CustomerAcctStatus;
            if (status == null) return string.Empty;
            if (status.IsPaused) return "Paused";
            if (status.IsOnHold) return "On Hold";
            return status.HasInvalidPayment ? "Payment Issue" : string.Empty;
        }
    }

    public bool HasStatusDetails => !string.IsNullOrEmpty(CustomerAccountDashStatus);
    public string PointsAvailableString => PointsAvailable?.ToString("N0") ?? "--";
    public string PassesAvailableString => PassesAvailable?.ToString() ?? "--";
    public string TicketsAvailableString => TicketsAvailable?.ToString() ?? "--";
    public string TotalRedeemedRewardsCountString => TotalRedeemedRewardsCount?.ToString() ?? "--";
    public bool DisplayYourTickets => CombinedConfirmationViewModels?.Count > 0;
    public bool ShowCouponRewards => CouponRewardMinis?.Count > 0;
    public bool ShowGiftCards => GiftCards?.Count > 0;
    public bool ShowDFBPasses => YourPassesViewModels?.Count > 0;

    public string YourTicketsSectionTitle => "Your Tickets for Today";
    public string YourTicketsSectionButtonTitle => "View All Tickets";
    public string CouponSectionTitle => "Your Rewards";
    public string CouponSectionButtonTitle => "View All Rewards";
    public string GiftCardSectionTitle => "Your Gift Cards";
    public string GiftCardSectionButtonTitle => "Manage Gift Cards";

    public AccountDashboardViewModel(ICustomerClient customerClient, ILoyaltyClient loyaltyClient)
    {
        _customerClient = customerClient;
        _loyaltyClient = loyaltyClient;
        // Try again passes force true, as the login, purchase and reward reloads also do.
        TryAgainCommand = SetupAsyncCommand(() => RequestUpdate(true));
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        // Removing the handler before adding it keeps a single subscription when Initialize runs
        // more than once on this shared instance; the UnregisterAll below does the same for the
        // messages.
        Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        Account.Instance.LoginStateChanged += OnLoginStateChanged;
        WeakReferenceMessenger.Default.UnregisterAll(this);
        // The results of these calls are discarded and not awaited. RequestUpdate catches its own
        // failures, so a failed reload shows the try-again panel rather than an unobserved
        // exception.
        WeakReferenceMessenger.Default.Register<TicketPurchasedMessage>(this, (r, m) => _ = RequestUpdate(true));
        WeakReferenceMessenger.Default.Register<RewardRedeemedMessage>(this, (r, m) => _ = RequestUpdate(true));
        WeakReferenceMessenger.Default.Register<GiftCardAddMessage>(this, (r, m) => _ = RequestUpdate(false));
        WeakReferenceMessenger.Default.Register<RefreshMessage>(this, (r, m) => RaiseAllPropertiesChanged());
        await RequestUpdate(false);
        // Set only after the first load has finished, whether that load succeeded or showed the
        // try-again panel.
        IsInitialized = true;
    }

    public override void Stop()
    {
        base.Stop();
        Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    /// <summary>
    /// The event needs a void handler, so the await is wrapped. Any exception that gets past
    /// RequestUpdate is logged here, because nothing upstream would catch it.
    /// </summary>
    async void OnLoginStateChanged(object sender, LoginStateChangedArgs e)
    {
        try
        {
            await RequestUpdate(true);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// Reloads the summary and every section for the signed-in member; signed out it empties them.
    /// A failure shows the card's try-again panel.
    /// </summary>
    public async Task RequestUpdate(bool force)
    {
        if (!ShowDashboard)
        {
            // The chained assignment sets all four counts to null, so each of them shows "--".
            PointsAvailable = PassesAvailable = TicketsAvailable = TotalRedeemedRewardsCount = null;
            SetTickets(new(), new());
            CouponRewardMinis = new();
            GiftCards = new();
            YourPassesViewModels = new();
            // Also refreshes the members that are computed straight from Account, such as
            // ShowDashboard and the name, because they have no backing field to raise a change.
            RaiseAllPropertiesChanged();
            return;
        }

        try
        {
            // Hidden before each attempt, so a success clears the panel left by an earlier
            // failure.
            ShowTryAgain = false;
            await Account.Instance.RefreshAccountSummary(force);
            var summary = Account.Instance.AccountSummary;
            PointsAvailable = summary?.LoyaltyPoints;
            PassesAvailable = summary?.CreditsCount;
            TicketsAvailable = summary?.TicketsCount;
            TotalRedeemedRewardsCount = summary?.RedeemedRewardsCount;
            ExpirationMessages = summary?.ExpirationMessages ?? new();

            // The coupon and gift card requests start here but are awaited only after the
            // confirmations load, so the three requests overlap.
            var customerId = Account.Instance.Customer.Id;
            var couponsTask = _loyaltyClient.GetYourCouponRewardsMinified(customerId, MobileApp.Instance.Platform);
            var giftCardsTask = _customerClient.GiftCardsAsync(customerId);

            // Today's window runs from half an hour ago to six the next morning, so late shows count.
            var start = DateTime.Now.AddMinutes(-30);
            // Called at 23:00, the window runs from 22:30 to 06:00 the next morning. Called at
            // 00:10, it runs from 23:40 the previous evening to 06:00 the following morning,
            // because Today has already moved on to the new day.
            var end = DateTime.Today.AddDays(1).AddHours(6);
            var minis = await Account.Instance.GetConfirmationMinis(start, end, true);
            // Refunds are dropped, and both lists are filtered to the same start–end window. A
            // null result at any step gives an empty list.
            SetTickets(minis?.TicketConfirmationMinis?.ExcludeRefunds().ToShowtimeMiniViewModels(start, end) ?? new(),
                minis?.ConcessionConfirmationMinis?.ExcludeRefunds().ToConcessionConfirmationMiniViewModels(start, end) ?? new());

            // Each coupon is shown in the redeemed-rewards mode. A null response or null Data
            // leaves the list empty.
            CouponRewardMinis = (await couponsTask)?.Data?.Select(r => new LoyaltyCustomerRewardMiniViewModel(r, false, Mode.RedeemedRewards)).ToList() ?? new();
            GiftCards = (await giftCardsTask)?.Data ?? new();

            var passes = Account.Instance.CustomerSpecialEventInfo;
            // There is at most one pass card, built only when the account reports passes and the
            // event info is present. A quantity of 1 reads "1 Pass" and a quantity of 3 reads "3
            // Passes".
            YourPassesViewModels = Account.Instance.HasDFBPasses && passes != null
                ? new() { new DFBOscarWeekPassesViewModel
                {
                    SpecialEventId = passes.SpecialEventId,
                    SectionTitle = passes.SpecialEventName,
                    TheaterName = passes.TheaterName,
                    OscarMovieImageUrl = passes.ImageUrl,
                    TotalPasses = passes.PassQuantity > 1 ? $"{passes.PassQuantity} Passes" : $"{passes.PassQuantity} Pass"
                } }
                : new();
            RaiseAllPropertiesChanged();
        }
        catch (Exception ex)
        {
            // The fields assigned before the failure keep their new values and the later ones keep
            // the previous load's. For example, the points can update while the coupons stay as
            // they were.
            HandleException(ex, DefaultTryAgainHeaderText, false, HandleExceptionType.InLineError);
        }
    }

    /// <summary>
    /// Replaces the food orders, the countdown's showtimes, the merged list and TicketShowtimes
    /// together, so every view of today's tickets stays in step. Each of them gets its own
    /// collection built from the same showtimes.
    /// </summary>
    void SetTickets(List<ConfirmationShowtimeMiniViewModel> showtimes, List<ConcessionConfirmationMiniViewModel> siatOrders)
    {
        _siatOrders = siatOrders;
        CountDownViewModel.ConfirmedShowtimes = new(showtimes);
        CombinedConfirmationViewModels = showtimes.CombineConfirmationMiniViewModels(siatOrders);
        TicketShowtimes = new(showtimes);
    }

    [RelayCommand]
    void ToggleRewardsPanel() => ShowAccountItems = !ShowAccountItems;

    [RelayCommand]
    async Task AvatarTapped()
    {
        // On the account screen itself the avatar leads nowhere new.
        if (_navService.ActivePage?.BindingContext is not YourAccountViewModel)
        {
            await Navigate<YourAccountViewModel>(true);
        }
    }

    [RelayCommand]
    Task QRCodeSelected() => ShowBarcodes(TicketType.Member);

    [RelayCommand]
    Task HistorySelected() => Navigate<MovieRewardsHistoryViewModel, MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters>(
        new MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters(DefaultPanel.Points), true);

    [RelayCommand]
    Task PassesSelected() => Navigate<MovieRewardsHistoryViewModel, MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters>(
        new MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters(DefaultPanel.Credits), true);

    [RelayCommand]
    async Task RewardsSelected()
    {
        // Null (not yet loaded) and zero are both refused with the alert.
        if (TotalRedeemedRewardsCount is null or < 1)
        {
            ShowAlert("Your Rewards", "You must have redeemed rewards to use this feature.", "OK");
            return;
        }
        await Navigate<LoyaltyRewardsViewModel, LoyaltyRewardsViewModel.Parameters>(new LoyaltyRewardsViewModel.Parameters { Mode = Mode.RedeemedRewards }, true);
    }

    [RelayCommand]
    Task ShowYourTickets() => Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(
        new TransactionsViewModel.Parameters { DisplayFilter = TransactionsViewModel.DisplayFilter.UpcomingTickets }, true);

    [RelayCommand]
    Task ManageGiftCards() => Navigate<YourGiftCardsViewModel, YourGiftCardsViewModel.Parameters>(
        new YourGiftCardsViewModel.Parameters { Mode = GiftCardMode.NoGifting }, true);

    /// <summary>
    /// The ticket and concessions barcode commands take the same showtime and differ only in the
    /// ticket type they open.
    /// </summary>
    [RelayCommand]
    Task ShowTodaysTicketBarcode(ConfirmationShowtimeMiniViewModel showtime)
        => ShowBarcodes(TicketType.MovieTicket, showtime.Confirmation, showtime.ShowTimeId, showtime.StartTime);

    [RelayCommand]
    Task ShowConcessionsBarCode(ConfirmationShowtimeMiniViewModel showtime)
        => ShowBarcodes(TicketType.ConcessionTicket, showtime.Confirmation, showtime.ShowTimeId, showtime.StartTime);

    [RelayCommand]
    Task ShowSIATBarCode(ConcessionConfirmationMiniViewModel order)
        => ShowBarcodes(TicketType.SIATTicket, order.Confirmation, order.ShowTimeId, order.StartTime);

    [RelayCommand]
    Task ShowCouponCard(LoyaltyCustomerRewardMiniViewModel reward) => ShowBarcodes(TicketType.Coupon, coupon: reward.OnlineCode);

    /// <summary>
    /// The coupon and the gift card are passed by name, so the other arguments keep their defaults:
    /// confirmation 0, showtime 0 and no date.
    /// </summary>
    [RelayCommand]
    Task ShowGiftCard(GiftCard giftCard) => ShowBarcodes(TicketType.GiftCard, giftCard: giftCard.Number);

    /// <summary>
    /// Opens the swipeable barcode screen holding the signed-in member's code, today's tickets,
    /// coupons and gift cards, at the item tapped.
    /// </summary>
    Task ShowBarcodes(TicketType type, long confirmation = 0, int showtimeId = 0, DateTime? showDate = null, string coupon = null, string giftCard = null)
        => NavigateModal<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(new TicketBarcodeScanViewModel.Parameter
        {
            SelectedTicketType = type,
            ConfirmationNumber = confirmation,
            ShowTimeId = showtimeId,
            ShowtimeDate = showDate,
            CouponNumber = coupon,
            GiftCardNumber = giftCard,
            AddLoyaltyMemberInfo = Account.Instance.IsLoggedIn,
            HoldScreenBrightness = true,
            ConfirmationShowtimeMiniViewModels = TicketShowtimes.ToList(),
            ConcessionConfirmationMiniViewModels = _siatOrders,
            CouponMinis = CouponRewardMinis,
            GiftCards = GiftCards
        });
}

/*
 * Backs the account page: it exposes display flags and a greeting read from app settings and the
 * shared Account singleton, plus relay commands that each open another page. Most commands go
 * through ValidateUserThenNavigate, which awaits ValidateUser and navigates only when it returns
 * true. Transaction, membership, reward-history, reward and benefit pages open without that check.
 * The constructor subscribes to Account events and Stop removes them; a logout closes the page, a
 * profile update refreshes the greeting, and Initialize resolves the dashboard view model.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Dispatching;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.ViewModels;

public partial class YourAccountViewModel : TalvabexViewModel, ICloseOnSignOut
{
    [ObservableProperty] private AccountDashboardViewModel accountDashboardViewModel;
    public bool ShowViewStoreCredit => MobileApp.Instance.Settings.ShowStoreCredit;
    /// <summary>
    /// True only when the RsaPublicKey setting has non-whitespace text, so a null, empty or blank
    /// key hides the default payment option.
    /// </summary>
    public bool ShowDefaultPayment => !string.IsNullOrWhiteSpace(MobileApp.Instance.Settings.RsaPublicKey);
    public string CustomerText => Account.Instance.CustomerGreeting;
    public bool IsTieredMember => Account.Instance.IsInMCP;

    public YourAccountViewModel() : base()
    {
        Title = "Your Account";
        InAppMessagePageName = "YourAccount";

        // These handlers stay attached to the singleton until Stop removes them, so the singleton
        // keeps referencing this instance until then.
        Account.Instance.ProfileUpdated += ProfileUpdated;
        Account.Instance.LoginStateChanged += OnLoginStateChanged;
        AutoTrackTealiumPageView = true;
    }

    /// <summary>
    /// An async void method because it is an event handler; the awaited close is not observable by
    /// the event's raiser.
    /// </summary>
    private async void OnLoginStateChanged(Object sender, LoginStateChangedArgs e)
    {
        // Only a change to logged out acts; a change to logged in is ignored.
        if (!Account.Instance.IsLoggedIn)
        {
            // Close runs through the application dispatcher, so the page closes on that
            // dispatcher's thread whichever thread raised the event.
            await Microsoft.Maui.Controls.Application.Current.Dispatcher.DispatchAsync(async () =>
            {
                return await Close();
            });
        }
    }

    public override async Task Initialize()
    {
        await base.Initialize();

        // Resolved after base initialization; assigning the generated property raises a change
        // notification, so the bound dashboard updates.
        AccountDashboardViewModel = ServiceHelper.GetService<AccountDashboardViewModel>();

        Analytics.MeasureScreen(AnalyticsScreenNames.YourAccount);

    }

    public override void Stop()
    {
        Account.Instance.ProfileUpdated -= ProfileUpdated;
        Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        base.Stop();
    }

    [RelayCommand]
    async Task GoToPersonalInformation()
    {
        await ValidateUserThenNavigate<PersonalInformationViewModel>();
    }

    [RelayCommand]
    async Task EditEmailAddress()
    {
        // MFA-enrolled customers open MFA verification first, with RequestedBy naming the email
        // change as the destination; others go through ValidateUser and a closable modal.
        if (Account.Instance.Customer.MFAEnrolled)
        {
            var parameters = new MFAVerifyViewModel.Parameters { verifyMode = MFAVerifyMode.AccountInfoChange, RequestedBy = MustBeLoggedInPages.ChangeEmail };
            await NavigateModal<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(parameters, true);
        }
        else
        {
            await ValidateUserThenNavigate<UpdateEmailViewModel>(useModal: true, allowModalClose: true);
        }
    }

    [RelayCommand]
    async Task ChangePassword()
    {
        // Same split as EditEmailAddress, but RequestedBy names the password change page.
        if (Account.Instance.Customer.MFAEnrolled)
        {
            var parameters = new MFAVerifyViewModel.Parameters { verifyMode = MFAVerifyMode.AccountInfoChange, RequestedBy = MustBeLoggedInPages.ChangePassword };
            await NavigateModal<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(parameters, true);
        }
        else
        {
            await ValidateUserThenNavigate<ChangePasswordViewModel>(useModal: true, allowModalClose: true);
        }
    }

    [RelayCommand]
    async Task ManageMFAEnrollment()
    {
        await ValidateUserThenNavigate<MFAManageEnrollmentViewModel>();
    }

    [RelayCommand]
    async Task EditShippingAddress()
    {
        await ValidateUserThenNavigate<ChangeShippingAddressViewModel>(useModal: true, allowModalClose: true);
    }

    [RelayCommand]
    async Task SavedPaymentMethods()
    {
        await ValidateUserThenNavigate<SavedPaymentsViewModel>();
    }

    [RelayCommand]
    async Task EditEmailSubscriptions()
    {
        await ValidateUserThenNavigate<EmailSubscriptionsViewModel>();
    }

    [RelayCommand]
    async Task ManageGiftCards()
    {
        // NoGifting mode opens the gift card list for management without the gifting flow.
        var viewModelParameters = new YourGiftCardsViewModel.Parameters { Mode = GiftCardMode.NoGifting };
        await ValidateUserThenNavigate<YourGiftCardsViewModel, YourGiftCardsViewModel.Parameters>(viewModelParameters);
    }

    [RelayCommand]
    async Task ViewUpcomingTickets()
    {
        var viewModelParameters = new TransactionsViewModel.Parameters { DisplayFilter = TransactionsViewModel.DisplayFilter.UpcomingTickets };
        // The three transaction commands skip user validation and differ only in DisplayFilter.
        await Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(viewModelParameters, true);
    }

    [RelayCommand]
    async Task ViewRecurringPayments()
    {
        var viewModelParameters = new TransactionsViewModel.Parameters {DisplayFilter = TransactionsViewModel.DisplayFilter.Recurring };
        await Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(viewModelParameters, true);
    }

    [RelayCommand]
    async Task ViewAllTransactions()
    {
        var viewModelParameters = new TransactionsViewModel.Parameters { DisplayFilter = TransactionsViewModel.DisplayFilter.All };
        await Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(viewModelParameters, true);
    }

    [RelayCommand]
    async Task ViewStoreCredit()
    {
        await ValidateUserThenNavigate<ViewStoreCreditViewModel>();
    }

    private void ProfileUpdated(object sender, EventArgs eventArgs)
    {
        // Only the greeting is re-raised; the other properties are not refreshed on a profile
        // update.
        RaisePropertyChanged(nameof(CustomerText));
    }

    [RelayCommand]
    async Task ManageMembership()
    {
        await Navigate<MembershipManagementViewModel>(true);
    }

    [RelayCommand]
    async Task MovieRewardHistory()
    {
        var viewModelParameters = new MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters(DefaultPanel.Points);
        await Navigate<MovieRewardsHistoryViewModel, MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters>(viewModelParameters, true);
    }

    [RelayCommand]
    async Task YourRewards()
    {
        // With no account summary loaded the command returns silently, showing no alert.
        if(Account.Instance.AccountSummary == null)
        {
            return;
        }

        // A count of 0 shows the alert; a count of 2, for example, opens the rewards page in
        // RedeemedRewards mode.
        if (Account.Instance.AccountSummary.RedeemedRewardsCount < 1)
        {
            ShowAlert("Your Rewards", "You must have redeemed rewards to use this feature.", "OK");
        }
        else
        {
            var parameters = new LoyaltyRewardsViewModel.Parameters { Mode = Mode.RedeemedRewards };
            await Navigate<LoyaltyRewardsViewModel, LoyaltyRewardsViewModel.Parameters>(parameters, true);
        }
    }

    [RelayCommand]
    async Task ShowBenefits()
    {
        await Navigate<BenefitsViewModel>(true);
    }
    
    /// <summary>
    /// allowModalClose applies only when useModal is true; the non-modal path always passes true to
    /// Navigate. A failed validation leaves the user on this page.
    /// </summary>
    private async Task ValidateUserThenNavigate<TViewModel>(bool useModal = false, bool allowModalClose = false)
        where TViewModel : class, ITalvabexViewModel
    {
        bool isValidUser = await ValidateUser();

        if (isValidUser)
        {
            if (useModal)
            {
                await NavigateModal<TViewModel>(allowModalClose);
            }
            else
            {
                await Navigate<TViewModel>(true);
            }
        }
    }

    /// <summary>
    /// Unlike the other overload, this one is always non-modal.
    /// </summary>
    private async Task ValidateUserThenNavigate<TViewModel, TParameter>(TParameter parameter)
        where TViewModel : class, ITalvabexViewModel<TParameter>
    {
        bool isValidUser = await ValidateUser();

        if (isValidUser)
        {
            await Navigate<TViewModel, TParameter>(parameter, true);
        }
    }

    private async Task<bool> ValidateUser()
    {
        // The prompt title and message are built from the account's AuthType and
        // AuthTypeScanCaption, and the boolean that ValidatedUser returns decides whether either
        // ValidateUserThenNavigate overload navigates.
        return await ValidatedUser($"Verify using {Account.Instance.AuthType}", $"Verify your {Account.Instance.AuthTypeScanCaption} to continue.");
    }
}

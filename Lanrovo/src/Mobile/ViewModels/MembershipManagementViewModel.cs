/*
 * Loads and shows the membership management screen. LoadData first initializes the shared
 * subscriptions view model if it has not been initialized, then refreshes the account's
 * subscription status and fetches subscription data. For an active or paused membership only, it
 * also fetches the billing details, and it rebuilds the courtesy-pause panel. The screen reloads
 * on a membership-change message and raises TerminatingMembership on a cancel message; Stop drops
 * both registrations and stops the pause panel. Most display properties derive from the account
 * status, the shared view model and the loaded billing details.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Manage Your Membership: billing and payment of an active or paused membership with the
    /// pause, resume, delay, change and cancel entries, or the benefits and join/reactivate offer
    /// for everyone else. The membership itself is the shared SubscriptionsMainViewModel.
    /// </summary>
    public partial class MembershipManagementViewModel : TalvabexViewModel, ICloseOnSignOut
    {
        private readonly ISubscriptionsClient _subscriptionsClient;

        [ObservableProperty]
        private ManageMembershipInfo _manageMembershipInfo;

        [ObservableProperty]
        private ForcedPauseViewModel _forcedPauseViewModel;

        /// <summary>
        /// Raised when the membership has been cancelled, so the screen can leave.
        /// </summary>
        public event EventHandler<TerminatingMembershipEventArgs> TerminatingMembership;

        public MembershipManagementViewModel(ISubscriptionsClient subscriptionsClient, SubscriptionsMainViewModel subscriptionsMainVM)
        {
            _subscriptionsClient = subscriptionsClient;
            SubscriptionsMainVM = subscriptionsMainVM;
            Title = "Manage Your Membership";
            // Try again reruns the whole load, which clears ShowTryAgain first.
            TryAgainCommand = SetupAsyncCommand(LoadData);
            AutoTrackTealiumPageView = true;
        }

        public SubscriptionsMainViewModel SubscriptionsMainVM { get; }

        /// <summary>
        /// Null when there is no account or no status; ShouldShowMembershipManagementView then
        /// stays false.
        /// </summary>
        private CustomerAccountStatus Status => Account.Instance?.CustomerAcctStatus;

        public bool ShouldShowMembershipManagementView => IsInitialized && Status != null;

        /// <summary>
        /// Billing details apply to an active or paused membership; others see the benefits.
        /// </summary>
        public bool ShowFullMembershipInfo => Status?.IsActive == true || Status?.IsPaused == true;
        public bool ShowLimitedInfo => !ShowFullMembershipInfo;
        public bool ShowUpgradeButton => SubscriptionsMainVM.ShowUpgradeButton;
        public bool ShowReactivateButton => SubscriptionsMainVM.ShowReactivateButton;
        /// <summary>
        /// Also requires the pause view model, which is null until a load has created one.
        /// </summary>
        public bool ShowCourtesyActivePanel => SubscriptionsMainVM.IsCourtesyActive && ForcedPauseViewModel != null;
        public bool ShowCustomerProgramName => ShowFullMembershipInfo && !string.IsNullOrEmpty(CustomerProgramDisplayName);
        public bool ShowPaymentInfo => ShowFullMembershipInfo && ManageMembershipInfo != null;

        public bool IsPromoCode => !string.IsNullOrWhiteSpace(ManageMembershipInfo?.DiscountDescription);
        public string DiscountDescription => ManageMembershipInfo?.DiscountDescription;
        /// <summary>
        /// Each side is written as full month name, day and four-digit year, joined by a dash;
        /// without billing details the text is empty.
        /// </summary>
        public string DiscountPeriodRangeText => ManageMembershipInfo == null
            ? string.Empty
            : $"{ManageMembershipInfo.DiscountPeriodStartDate:MMMM d, yyyy} - {ManageMembershipInfo.DiscountPeriodEndDate:MMMM d, yyyy}";
        /// <summary>
        /// The "C" format uses the current culture's currency symbol and layout.
        /// </summary>
        public string NextBillingAmountFormatted => ManageMembershipInfo?.NextBillingAmount.ToString("C") ?? string.Empty;

        public override async Task Initialize()
        {
            await base.Initialize();
            Analytics.MeasureScreen(AnalyticsScreenNames.SubscriptionsMain);

            // Both handlers are registered before the first load, so a change message sent during
            // that load still triggers another reload.
            WeakReferenceMessenger.Default.Register<SubscriptionMembershipChangedMessage>(this, async (r, m) => await LoadData());
            WeakReferenceMessenger.Default.Register<SubscriptionCanceledMessage>(this, (r, m) => TerminatingMembership?.Invoke(this, new TerminatingMembershipEventArgs()));

            await LoadData();
        }

        public override void Stop()
        {
            WeakReferenceMessenger.Default.UnregisterAll(this);
            // The pause view model is owned here and is stopped before it is dropped, both here
            // and when LoadData replaces it.
            ForcedPauseViewModel?.Stop();
            base.Stop();
        }

        private async Task LoadData()
        {
            ShowTryAgain = false;
            try
            {
                IsBusy = true;
                ShowProgress();

                // The shared view model is initialized at most once from here; later loads reuse
                // it.
                if (!SubscriptionsMainVM.IsInitialized)
                {
                    await SubscriptionsMainVM.Initialize(false);
                }
                // The status is refreshed before GetData and before ShowFullMembershipInfo is read
                // below, so the billing decision uses the fresh status.
                await Account.Instance.RefreshSubscriptionStatus();
                await SubscriptionsMainVM.GetData();

                // Billing details are fetched only for an active or paused membership; otherwise
                // they are set to null so no stale payment info shows. A null response also gives
                // null.
                ManageMembershipInfo = ShowFullMembershipInfo
                    ? (await _subscriptionsClient.GetManageMembershipInfo(Account.Instance.Customer.Id))?.Data
                    : null;

                // The previous pause view model is stopped before it is replaced, and none is kept
                // once the courtesy state ends.
                ForcedPauseViewModel?.Stop();
                ForcedPauseViewModel = SubscriptionsMainVM.IsCourtesyActive ? new ForcedPauseViewModel(SubscriptionsMainVM, true, true) : null;

                // Load failures inside the shared view model surface through its ShowTryAgain flag
                // rather than as an exception; this screen copies that flag and counts as
                // initialized only when the flag is clear.
                IsInitialized = !SubscriptionsMainVM.ShowTryAgain;
                ShowTryAgain = SubscriptionsMainVM.ShowTryAgain;
            }
            catch (Exception ex)
            {
                // An exception leaves IsInitialized as it was and shows an inline error instead of
                // an alert.
                HandleException(ex, $"Unable to load your {ProgramName} membership", false, HandleExceptionType.InLineError);
            }
            finally
            {
                IsBusy = false;
                DismissProgress();
                // Raising all properties in finally refreshes every derived flag, including after
                // a failure.
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// A successful reactivation sends SubscriptionMembershipChangedMessage, which reloads this
        /// screen.
        /// </summary>
        [RelayCommand]
        private Task ReactivateMembership() => SubscriptionsMainVM.ReactivateMembershipHelper();
    }

    /// <summary>
    /// Carried by MembershipManagementViewModel.TerminatingMembership.
    /// </summary>
    public class TerminatingMembershipEventArgs : EventArgs
    {
    }
}

/*
 * Holds the signed-in customer's membership data and derives the flags and texts the membership
 * screens bind to. Two sources feed it: the SubscriptionsMainV3 record in _data, which GetData
 * fetches, and the customer status on Account.Instance, which Status reads live. Initialize
 * registers its listeners once and then normally loads. Changes made here go through
 * ApplyMembershipAction, which refreshes the account, reloads and announces the change. Changes
 * made in the web flows arrive as messages and are handled the same way by RefreshAfterWebChange.
 * The commands check the status and open the screen for each flow.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Framework.Enums.Customer;
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;
using MembershipAction = Lanrovo.Framework.Enums.Subscriptions.Action;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Shared (singleton) state of the signed-in customer's movie-club membership, loaded from
    /// SubscriptionsMainV3, and the commands that start each membership flow. Panels and screens
    /// read it; GetData reloads it.
    /// </summary>
    public partial class SubscriptionsMainViewModel : SubscriptionsBaseViewModel
    {
        private readonly ISubscriptionsClient _subscriptionsClient;
        /// <summary>
        /// Null before the first load, after a failed first load and while signed out, so every
        /// property that reads it must allow for null.
        /// </summary>
        private SubscriptionsMainV3 _data;
        /// <summary>
        /// Guards the one-time registration in Initialize, so repeated initialization adds no
        /// duplicate handlers.
        /// </summary>
        private bool _listening;
        /// <summary>
        /// Set by a change message that did not refresh the status; GetData refreshes the status
        /// first and then clears it.
        /// </summary>
        private bool _statusStale;

        public SubscriptionsMainViewModel(ISubscriptionsClient subscriptionsClient)
        {
            _subscriptionsClient = subscriptionsClient;
        }

        /// <summary>
        /// Read on every access, so it follows the account without a reload of _data.
        /// </summary>
        private CustomerAccountStatus Status => Account.Instance?.CustomerAcctStatus;

        #region Membership data

        /// <summary>
        /// Unlike the other list properties, this gives an empty list rather than null when nothing
        /// is loaded.
        /// </summary>
        public List<Benefits> BenefitsList => _data?.BenefitsList ?? new List<Benefits>();
        public List<Benefits> CurrentCustomerBenefits => _data?.CurrentCustomerBenefits;
        public List<string> SubscriptionUpgradeBenefits => _data?.SubscriptionUpgradeBenefits;
        public decimal MovieClubPrice => _data?.MovieClubPrice ?? 0;
        public int PauseDuration => _data?.PauseDuration ?? 0;
        public string PriceLabel => _data?.PriceLabel;
        public Bulletin CustomerBulletin => _data?.Bulletin;
        public SubscriptionTier CurrentTier => _data?.SubscriptionTier;
        public string CurrentTierWelcomeMessage => _data?.SubscriptionsTierWelcomeMessage;
        public bool IsInMCPRequalify => _data?.IsMCPRequalifyState == true;
        public bool ShowTierWelcome => !IsInMCPRequalify && !string.IsNullOrWhiteSpace(CurrentTierWelcomeMessage);
        public string CancelBenefitsText => _data?.CancelBenefitsText;
        public string CancelCreditText => _data?.CancelCreditsText;

        /// <summary>
        /// A scheduled or running pause moves billing to the pause end date.
        /// </summary>
        public string NextBillingDateFormatted => _data == null ? string.Empty : (_data.PauseEndDate ?? _data.NextBillingDate).ToString("MMMM d, yyyy");
        /// <summary>
        /// Empty text, never null, when nothing is loaded; ShowNextCredit relies on that check.
        /// </summary>
        public string NextCreditDateFormatted => _data == null ? string.Empty : _data.NextCreditArrivalDate.ToString("MMMM d, yyyy");

        public string PendingPlanChangeMessage => _data?.PendingPlanChangeToolTipMessage;
        /// <summary>
        /// Any non-blank tooltip message from the service counts as a pending change.
        /// </summary>
        public bool HasPendingChange => !string.IsNullOrWhiteSpace(PendingPlanChangeMessage);

        /// <summary>
        /// False when nothing is loaded, because the null-conditional comparison fails.
        /// </summary>
        public bool IsCourtesyActive => _data?.AccountStatus == AccountStatus.CourtesyActive;
        public string CourtesyActiveMessage => _data?.CourtesyActiveMessage;
        public bool IsInDelayBillingPeriod => _data?.IsInDelayBillingPeriod == true;

        /// <summary>
        /// Billing can be delayed once, during the courtesy period, when the service allows it.
        /// </summary>
        public bool CanDelayBilling => IsCourtesyActive && _data.IsCourtesyActivePauseEligible && !IsInDelayBillingPeriod;

        /// <summary>
        /// Each status-based flag from here down is false while Status is null.
        /// </summary>
        public bool CanCancel => Status?.CanCancel == true;
        public bool ShowResumeMembershipButton => Status?.CanResume == true && !IsCourtesyActive;
        public bool ShowReactivateButton => Status?.CanReactivate == true;
        /// <summary>
        /// Hidden while the try-again prompt of a failed load is shown.
        /// </summary>
        public bool ShowUpgradeButton => Status?.CanUpgrade == true && !ShowTryAgain;
        /// <summary>
        /// Status is non-null here, since ShowUpgradeButton is only true when Status?.CanUpgrade is
        /// true.
        /// </summary>
        public bool ShowUpgradeCallToAction => ShowUpgradeButton && Status.HasSubscriptionMembership;
        /// <summary>
        /// The same short-circuit keeps Status non-null for the Program check; MovieFan members and
        /// courtesy-period accounts never see the option.
        /// </summary>
        public bool ShowChangeMembership => Status?.IsActive == true && Status.Program != Program.MovieFan && !IsCourtesyActive;
        public bool ShowInvalidPayment => Status?.HasInvalidPayment == true;
        /// <summary>
        /// Uses the service's description when it has one, otherwise the fixed message.
        /// </summary>
        public string PaymentErrorText => string.IsNullOrWhiteSpace(Status?.PaymentErrorDesc)
            ? "Your payment method could not be charged. Please update your payment."
            : Status.PaymentErrorDesc;

        public bool ShowRegionalPricingMessage => ShowUpgradeButton && Status.Program == Program.MovieFan;
        public string RegionalPricingMessage => $"{ProgramName} pricing varies by theatre location.";

        /// <summary>
        /// Shown whenever the service sent any savings figure, zero included.
        /// </summary>
        public bool ShowSavingsSection => _data?.CumulativeMovieClubSavings.HasValue == true;
        public string CumulativeSavingsHeaderText => $"Your {ProgramName} Savings";
        /// <summary>
        /// With a join date the text names that date; otherwise a shorter sentence is used. Amounts
        /// use the current culture's currency format.
        /// </summary>
        public string CumulativeSavingsDetailText => _data?.ActivatedAtDate is DateTime since
            ? $"You have saved {_data.CumulativeMovieClubSavings:C} since you joined on {since:MMMM d, yyyy}."
            : $"You have saved {_data?.CumulativeMovieClubSavings:C} as a member.";

        /// <summary>
        /// Lite members are offered an upgrade; every other program, or no status at all, gets the
        /// join wording, matching UpgradeMembershipButtonText.
        /// </summary>
        public string UpgradeBenefitsHeading1 => Status?.Program == Program.MovieClubLite ? $"Upgrade to {ProgramName}" : $"Join {ProgramName}";
        public string UpgradeBenefitsHeading2 => "and get these benefits:";
        public string UpgradeMembershipButtonText => Status?.Program == Program.MovieClubLite ? "Upgrade Today" : "Join Today";

        #endregion

        #region Loading

        /// <summary>
        /// The parameterless override always loads.
        /// </summary>
        public override Task Initialize() => Initialize(true);

        /// <summary>
        /// With loadData false the owner calls GetData later; IsInitialized is set by a successful
        /// GetData.
        /// </summary>
        public async Task Initialize(bool loadData)
        {
            await base.Initialize();

            // Also skipped while Account.Instance is null, in which case a later Initialize does
            // the registration.
            if (!_listening && Account.Instance != null)
            {
                // Another customer signing in must not see this one's membership.
                Account.Instance.LoginStateChanged += (s, e) => IsInitialized = false;
                // The cancel and edit-payment web flows only report that they finished; the new
                // status is fetched here and announced to the rest of the app.
                WeakReferenceMessenger.Default.Register<SubscriptionCanceledMessage>(this, async (r, m) => await RefreshAfterWebChange());
                WeakReferenceMessenger.Default.Register<SubscriptionPaymentUpdatedMessage>(this, async (r, m) => await RefreshAfterWebChange());
                // A change announced without the status refreshed (sign-up, pause) has the status
                // fetched with the next GetData, which the listeners' reloads call.
                WeakReferenceMessenger.Default.Register<SubscriptionMembershipChangedMessage>(this, (r, m) => _statusStale |= !m.IsStatusRefreshHandled);
                _listening = true;
            }

            if (loadData)
            {
                await GetData();
            }
        }

        public async Task GetData()
        {
            // Cleared before each attempt so the prompt from an earlier error does not remain.
            ShowTryAgain = false;
            try
            {
                IsBusy = true;
                // Requires Account.Instance to be set, since it is read here without a check.
                if (Account.Instance.IsLoggedIn)
                {
                    // Refreshed before the fetch so the status-based properties and the new data
                    // agree. The flag is cleared only after the refresh succeeds, so a failed
                    // refresh is retried by the next GetData.
                    if (_statusStale)
                    {
                        await Account.Instance.RefreshSubscriptionStatus();
                        _statusStale = false;
                    }
                    var response = await _subscriptionsClient.SubscriptionsMainV3(Account.Instance.Customer.Id);
                    // A missing response or Data throws, so _data keeps its former value and the
                    // catch reports the error.
                    _data = response?.Data ?? throw new InvalidOperationException("No membership data was returned.");
                }
                else
                {
                    // When signed out there is nothing to show, and the load still counts as done.
                    _data = null;
                }
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                // IsInitialized is left as it was, so a failed first load leaves the model
                // uninitialized.
                HandleException(ex, $"Unable to load your {ProgramName} membership", false, HandleExceptionType.InLineError);
            }
            finally
            {
                IsBusy = false;
                // Raised whether the load succeeded or not, so bound views always read the current
                // data and busy state.
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Handles the messages from the cancel and payment web flows. A failed status or summary
        /// refresh is only logged, so GetData still reloads the membership and the change message
        /// is still sent, flagged true.
        /// </summary>
        private async Task RefreshAfterWebChange()
        {
            try
            {
                await Account.Instance.RefreshSubscriptionStatus();
                await Account.Instance.RefreshAccountSummary();
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            await GetData();
            WeakReferenceMessenger.Default.Send(new SubscriptionMembershipChangedMessage(true));
        }

        #endregion

        #region Membership changes

        /// <summary>
        /// Reactivates a cancelled membership; true when the service accepted it.
        /// </summary>
        public async Task<bool> ReactivateMembershipHelper()
            => await ApplyMembershipAction(MembershipAction.Reactivate, "Unable to reactivate.") != null;

        /// <summary>
        /// Resumes a paused membership, or removes a pause that has not started yet.
        /// </summary>
        public async Task<bool> ResumeMembershipHelper()
            => await ApplyMembershipAction(Status?.HasPendingPause == true ? MembershipAction.RemoveScheduledPause : MembershipAction.UnpauseMembership,
                "Unable to resume.") != null;

        /// <summary>
        /// Picks the benefits of the member's own program, else those of MovieClub, else an empty
        /// Benefits, so the welcome-back screen always receives an object.
        /// </summary>
        public Task ResumeWelcomeBack()
        {
            var benefits = BenefitsList.FirstOrDefault(b => b.Program == Status?.Program)
                ?? BenefitsList.FirstOrDefault(b => b.Program == Program.MovieClub)
                ?? new Benefits();
            return Navigate<ResumeMembershipWelcomeBackViewModel, ResumeMembershipWelcomeBackViewModel.Parameters>(new(benefits));
        }

        /// <summary>
        /// Sends the action; on success refreshes the account and this data and tells listeners.
        /// Returns null (after an alert) when the service refused or failed.
        /// </summary>
        private async Task<ChangeMembershipConfirmation> ApplyMembershipAction(MembershipAction action, string errorTitle)
        {
            try
            {
                ShowProgress();
                var response = await _subscriptionsClient.ChangeMembership(Account.Instance.Customer.Id, action);
                // A null response, null Data, or Success other than true all count as a refusal.
                if (response?.Data?.Success != true)
                {
                    // Progress is dismissed before the alert appears; the finally block dismisses
                    // it again on every path.
                    DismissProgress();
                    ShowAlert(errorTitle, "There was a problem while changing your membership.", "OK");
                    return null;
                }

                // Status and summary are refreshed before GetData so the reloaded view agrees with
                // the account. A failure in any of these steps lands in the catch, which reports
                // it and returns null.
                await Account.Instance.RefreshSubscriptionStatus();
                await Account.Instance.RefreshAccountSummary();
                await GetData();
                // Sent only after the reload, so listeners that respond read the refreshed
                // account.
                WeakReferenceMessenger.Default.Send(new SubscriptionMembershipChangedMessage(true));
                return response.Data;
            }
            catch (Exception ex)
            {
                // Reported under the caller's title; callers treat null as failure.
                HandleException(ex, errorTitle);
                return null;
            }
            finally
            {
                DismissProgress();
            }
        }

        #endregion

        #region Commands

        [RelayCommand]
        private async Task UpgradeMembership()
        {
            // Status is non-null past the first test. Active Lite members upgrade to MovieClub in
            // place; all others, inactive Lite members included, go through sign-up.
            if (Status?.Program == Program.MovieClubLite && Status.IsActive)
            {
                await Navigate<MovieClubUpgradeViewModel, MovieClubUpgradeViewModel.MovieClubUpgradeViewModelParameters>(new(this, Program.MovieClub));
            }
            else
            {
                await Navigate<SubscriptionsSignupViewModel>();
            }
        }

        [RelayCommand]
        private async Task ReactivateMembership()
        {
            // On failure ApplyMembershipAction has already shown an alert, so nothing more happens
            // here.
            var confirmation = await ApplyMembershipAction(MembershipAction.Reactivate, "Unable to reactivate.");
            if (confirmation != null)
            {
                // The confirmation travels as JSON text in the parameters, alongside the action
                // that was taken.
                await Navigate<SubscriptionChangeConfirmationViewModel, SubscriptionChangeConfirmationViewModel.Parameters>(new()
                {
                    ConfirmationJson = JsonConvert.SerializeObject(confirmation),
                    Action = MembershipAction.Reactivate
                });
            }
        }

        /// <summary>
        /// Active members pick another plan; everyone else goes to sign-up.
        /// </summary>
        [RelayCommand]
        private async Task ChangeMembership()
        {
            // Requires both an active status and an existing subscription membership, so an active
            // customer without one also goes to sign-up.
            if (Status?.IsActive == true && Status.HasSubscriptionMembership)
            {
                await Navigate<SubscriptionChangePlanViewModel>();
            }
            else
            {
                await Navigate<SubscriptionsSignupViewModel>();
            }
        }

        [RelayCommand]
        private async Task CancelMembership()
        {
            // Applies the same CanCancel rule the view reads; without a cancellable membership
            // only an alert is shown.
            if (!CanCancel)
            {
                ShowAlert("Cancel Membership", "There is no membership to cancel.");
                return;
            }
            await Navigate<SubscriptionsCancelViewModel, SubscriptionsCancelViewModel.Parameters>(new(this));
        }

        [RelayCommand]
        private async Task PauseMembership()
        {
            // A null Status fails the first test and shows the alert; past that test Status is
            // non-null.
            if (Status?.IsActive != true || Status.HasPendingPause)
            {
                ShowAlert("Pause Membership", "Only an active membership without a scheduled pause can be paused.");
                return;
            }
            await Navigate<SubscriptionPauseViewModel>();
        }

        [RelayCommand]
        private async Task DelayBilling()
        {
            // Applies the same rule as CanDelayBilling: courtesy period, eligibility from the
            // service, and no delay already running.
            if (!CanDelayBilling)
            {
                ShowAlert("Delay Billing", "Billing can only be delayed once, during the courtesy period.");
                return;
            }
            await Navigate<DelayBillingViewModel, DelayBillingViewModel.Parameters>(new(this));
        }

        [RelayCommand]
        private async Task ResumeMembership()
        {
            // Checks only CanResume, not the courtesy-period condition that
            // ShowResumeMembershipButton also applies.
            if (Status?.CanResume != true)
            {
                ShowAlert("Resume Membership", "Your membership is not paused.");
                return;
            }
            await Navigate<ResumeMembershipConfirmationViewModel, ResumeMembershipConfirmationViewModel.Parameters>(new(this));
        }

        [RelayCommand]
        private Task ShowBenefits() => Navigate<BenefitsViewModel>();

        /// <summary>
        /// Opens the rewards history on its credits panel, as the credit info panel's command does.
        /// </summary>
        [RelayCommand]
        private Task ShowMovieRewardsHistory()
            => Navigate<MovieRewardsHistoryViewModel, MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters>(new(DefaultPanel.Credits));

        [RelayCommand]
        private Task EditProfile() => Navigate<PersonalInformationViewModel>();

        #endregion
    }
}

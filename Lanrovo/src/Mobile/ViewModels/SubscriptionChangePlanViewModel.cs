/*
 * Loads the customer's available plans into SubscriptionPlanViewModel items, tracks the one the
 * user picks, and asks the subscriptions client to switch to it. A successful change opens the
 * plan change confirmation with the response as JSON. It then refreshes the account's subscription
 * status and summary, broadcasts SubscriptionMembershipChangedMessage, and closes. Cancelling a
 * pending change requests the current plan again. A load failure shows the inline try-again state.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Lists the movie-club plans offered to the member with the current one selected; changing to
    /// another selected plan goes to the plan change confirmation.
    /// </summary>
    public partial class SubscriptionChangePlanViewModel : TalvabexViewModel, ICloseOnSignOut
    {
        private readonly ISubscriptionsClient _subscriptionsClient;
        /// <summary>
        /// The raw plans response. The renewal and pending-change texts are read from it, so they
        /// are null until a load succeeds.
        /// </summary>
        private CustomerSubscriptionPlans _plans;

        [ObservableProperty]
        private ObservableCollection<SubscriptionPlanViewModel> _subscriptionPlans = new();

        public SubscriptionChangePlanViewModel(ISubscriptionsClient subscriptionsClient)
        {
            _subscriptionsClient = subscriptionsClient;
            Title = "Change Plan";
            TryAgainCommand = SetupAsyncCommand(LoadData);
            AutoTrackTealiumPageView = true;
        }

        public string ChangePlanHeader => $"Choose the {ProgramName} plan that is right for you.";
        public string ButtonText => "Change Plan";
        public string AnnualPlanRenewalRateMessage => _plans?.AnnualPlanRenewalRateMessage;
        /// <summary>
        /// A pending change exists whenever the tooltip text is not blank.
        /// </summary>
        public bool HasPendingChange => !string.IsNullOrWhiteSpace(_plans?.PendingPlanChangeToolTip);
        public string ChangeEffectiveDesc => _plans?.PendingPlanChangeToolTip;

        /// <summary>
        /// The first flagged item wins; SetSelectedPlan leaves at most one item flagged.
        /// </summary>
        private SubscriptionPlanViewModel SelectedPlan => SubscriptionPlans.FirstOrDefault(p => p.IsSelected);
        /// <summary>
        /// Found by the service's IsCurrentPlan flag, independent of what the user has selected.
        /// </summary>
        private SubscriptionPlanViewModel CurrentPlan => SubscriptionPlans.FirstOrDefault(p => p.Plan.IsCurrentPlan);

        public override async Task Initialize()
        {
            await base.Initialize();
            Analytics.MeasureScreen(AnalyticsScreenNames.SubscriptionChangePlan);
            await LoadData();
        }

        private async Task LoadData()
        {
            ShowTryAgain = false;
            try
            {
                IsBusy = true;
                ShowProgress();
                var response = await _subscriptionsClient.GetSubscriptionPlans(Account.Instance.Customer.Id);
                // A null response or payload becomes an exception, so it takes the same
                // inline-error path as a failed call.
                _plans = response?.Data ?? throw new InvalidOperationException("No plans were returned.");
                // Replaces the whole collection, which drops any earlier selection.
                SubscriptionPlans = new ObservableCollection<SubscriptionPlanViewModel>(_plans.SubscriptionPlans.Select(p => new SubscriptionPlanViewModel(p)));
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                HandleException(ex, "Unable to load plans", false, HandleExceptionType.InLineError);
            }
            finally
            {
                IsBusy = false;
                DismissProgress();
                // Raised in finally so that the texts computed from _plans, which have no
                // notifications of their own, refresh after both success and failure.
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Selects one plan; the others are cleared.
        /// </summary>
        public void SetSelectedPlan(SubscriptionPlanViewModel plan)
        {
            foreach (var item in SubscriptionPlans)
            {
                // Passing null or a plan not in the list clears every selection.
                item.IsSelected = item == plan;
            }
        }

        [RelayCommand]
        private async Task ChangePlan()
        {
            var plan = SelectedPlan;
            // Having nothing selected and reselecting the current plan both get the same alert.
            if (plan == null || plan.Plan.IsCurrentPlan)
            {
                ShowAlert("Change Plan", "Choose a plan other than your current plan.");
                return;
            }
            await RequestPlan(plan.Plan);
        }

        /// <summary>
        /// Asks to stay on the current plan, which drops a pending change.
        /// </summary>
        [RelayCommand]
        private async Task CancelChange()
        {
            if (CurrentPlan == null)
            {
                ShowAlert("Cancel Change", "There is no current plan to keep.");
                return;
            }
            // Requesting the current plan goes through the same change call and confirmation as
            // any other plan.
            await RequestPlan(CurrentPlan.Plan);
        }

        private async Task RequestPlan(SubscriptionPlan plan)
        {
            try
            {
                ShowProgress();
                // The plan type is sent as its integer value.
                var response = await _subscriptionsClient.ChangePlan(Account.Instance.Customer.Id, (int)plan.PlanType);
                // Dismissed before any alert or navigation; finally dismisses it again on the
                // exception path.
                DismissProgress();
                // Only an explicit Success of true counts. A missing response or payload also
                // leads to the alert, which uses the service's text when there is one.
                if (response?.Data?.Success != true)
                {
                    ShowAlert("Unable to change plan.", response?.Data?.ChangePlanConfirmationText ?? "There was a problem while changing your membership plan.");
                    return;
                }

                // The whole response payload is serialized, and the confirmation screen reads it
                // back as ChangePlanConfirmation.
                await Navigate<SubscriptionChangePlanConfirmationViewModel, SubscriptionChangePlanConfirmationViewModel.Parameters>(new()
                {
                    ConfirmationJson = JsonConvert.SerializeObject(response.Data)
                });
                // Account state is refreshed before the message is sent, so receivers of the
                // message read the updated status.
                await Account.Instance.RefreshSubscriptionStatus();
                await Account.Instance.RefreshAccountSummary();
                WeakReferenceMessenger.Default.Send(new SubscriptionMembershipChangedMessage(true));
                // Closes this screen last. If either refresh throws, the close is skipped and the
                // error is reported as "Error changing plan".
                await Close();
            }
            catch (Exception ex)
            {
                HandleException(ex, "Error changing plan");
            }
            finally
            {
                DismissProgress();
            }
        }
    }
}

/*
 * Drives the screen where a member chooses to pause their Movie Club membership. Initialize loads
 * the plan price, pause length, next billing date and credit count from the subscriptions client
 * and the account summary, and the bound text properties are computed from those observable
 * values. PauseMembership sends the pause request; on success it refreshes the account, broadcasts
 * a membership-changed message, switches to the Rewards tab and closes. A failed load shows a
 * try-again view whose command reruns LoadData.
 */
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class SubscriptionPauseViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Each observable field lists the computed strings that read it, so a change to the field
        /// also refreshes those bindings.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PauseDirections))]
        private decimal _chargeAmount;
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PauseDurationMessage))]
        private int _pauseDuration;
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PauseDateFormatted))]
        private DateTime _pauseDate;
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(NextBillingDateFormatted))]
        private DateTime _nextBillingDate;
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ShowCreditsSection))]
        [NotifyPropertyChangedFor(nameof(CreditsDetail))]
        private int _totalCredits;
        private readonly ISubscriptionsClient _subscriptionsClient;
        public string PauseTitle => $"Pause Your Movie Club Membership";
        /// <summary>
        /// The price uses the current culture's currency format.
        /// </summary>
        public string PauseDirections => $"Pause your membership to keep your credits from expiring. Unpause at any time to start saving. When you resume your membership, you will be charged {ChargeAmount.ToString("C")} plus tax.";
        public string PauseDetailTitle => "Pause Duration";
        /// <summary>
        /// Only exactly 1 takes the singular, so 0 reads "0 Months" and 2 reads "2 Months".
        /// </summary>
        public string PauseDurationMessage => PauseDuration == 1 ? $"{PauseDuration} Month" : $"{PauseDuration} Months";
        public string PauseDateFormatted => PauseDate.ToString("MMMM d, yyyy");
        public string NextBillingDateFormatted => NextBillingDate.ToString("MMMM dd, yyyy");
        public bool ShowCreditsSection => TotalCredits > 0;
        public string CreditsDetailTitle => "Your Movie Club Credits";
        /// <summary>
        /// A count of 1 gives "You have 1 credit..." while 4 gives "You have 4 credits..." with
        /// plural wording throughout.
        /// </summary>
        public string CreditsDetail => TotalCredits == 1 ? $"You have {TotalCredits} credit. If you pause your membership your credit will not expire." : $"You have {TotalCredits} credits. If you pause your membership your credits will not expire.";

        public SubscriptionPauseViewModel(ISubscriptionsClient subscriptionsClient)
        {
            _subscriptionsClient = subscriptionsClient;
            // The try-again command runs the same LoadData, so a retry repeats the whole fetch.
            TryAgainCommand = SetupAsyncCommand(LoadData, false, false);
            TryAgainHeaderText = DefaultTryAgainHeaderText;
            TryAgainHelpText = DefaultTryAgainMessageText;
            AutoTrackTealiumPageView = true;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            Analytics.MeasureScreen(AnalyticsScreenNames.SubscriptionPause);

            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                ShowTryAgain = false;
                IsBusy = true;
                ShowProgress();

                var response = await _subscriptionsClient.SubscriptionsMainV3(Account.Instance.Customer.Id);
                // Response and Data are read directly; if either is null the resulting exception
                // goes to the catch, which shows the try-again view.
                ChargeAmount = response.Data.MovieClubPrice;
                PauseDuration = response.Data.PauseDuration;
                // The pause starts on the next billing date, and the new billing date is that date
                // moved forward by the pause length, e.g. a 2-month pause moves it two months
                // later.
                PauseDate = response.Data.NextBillingDate;
                NextBillingDate = response.Data.NextBillingDate.AddMonths(PauseDuration);
                // The account summary is refreshed before CreditsCount is read so the credit total
                // is current.
                await Account.Instance.RefreshAccountSummary();
                TotalCredits = Account.Instance.AccountSummary.CreditsCount;

                // Reached only when every value loaded; a failure leaves IsInitialized as it was.
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                HandleException(ex, "Error Loading Data", false, HandleExceptionType.ShowAlert);
                ShowTryAgain = true;
            }
            finally
            {
                IsBusy = false;
                DismissProgress();
            }
        }

        [RelayCommand]
        private async Task PauseMembership()
        {
            try
            {
                ShowProgress();
                var response = await _subscriptionsClient.ChangeMembership(
                    Account.Instance.Customer.Id,
                    Lanrovo.Framework.Enums.Subscriptions.Action.PauseMembership);

                // Anything other than a true Success shows the error alert instead.
                if (response.Data.Success == true)
                {
                    await Account.Instance.RefreshAccountSummary();
                    // The summary refresh runs first, so listeners on the default messenger that
                    // read the account summary see the updated data.
                    WeakReferenceMessenger.Default.Send(new SubscriptionMembershipChangedMessage(false));
                    // The Rewards tab is selected before closing so the user lands there once this
                    // page is dismissed.
                    SetActiveTab(MainPageTab.Rewards);
                    await Close();
                }
                else
                {
                    DismissProgress();
                    ShowAlert("Error", "Error Pausing Membership.", "OK");
                }
            }
            catch (Exception ex)
            {
                DismissProgress();
                HandleException(ex, "Error", false, HandleExceptionType.ShowAlert);
            }
            finally
            {
                DismissProgress();
            }
        }

        [RelayCommand]
        private async Task CancelPauseMembership()
        {
            await Close();
        }
    }
}

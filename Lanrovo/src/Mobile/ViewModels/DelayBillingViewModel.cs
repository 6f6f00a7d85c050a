/*
 * Shows a confirmation screen for delaying billing on a membership. Its text is built from the
 * price and pause length of the SubscriptionsMainViewModel passed in through Prepare, so Prepare
 * has to run before Initialize. Initialize calls LoadData, which copies those values, takes the
 * account's next billing date as the pause date and works out when billing resumes. The
 * DelayBilling command asks the subscriptions client to pause the membership. On success it
 * refreshes the account summary, broadcasts a membership-changed message, switches to the Rewards
 * tab and closes. Change notifications declared on the backing fields keep the derived text
 * properties current.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Diagnostics.CodeAnalysis;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class DelayBillingViewModel : TalvabexViewModel, ITalvabexViewModel<DelayBillingViewModel.Parameters>, ICloseOnSignOut
    {
        private readonly ISubscriptionsClient _subscriptionsClient;
        /// <summary>
        /// Set only by Prepare. If it stays null, LoadData falls back to a price of zero and a
        /// duration of zero months.
        /// </summary>
        private SubscriptionsMainViewModel _subscriptionsMainViewModel;

        /// <summary>
        /// A new ChargeAmount also re-raises DelayInstructions, because that text embeds the
        /// formatted price.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(DelayInstructions))]
        private decimal _chargeAmount;

        /// <summary>
        /// PauseDuration is embedded, through PauseDurationMessage, in three other strings, so each
        /// of them is re-raised when it changes.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PauseDurationMessage))]
        [NotifyPropertyChangedFor(nameof(DelayInstructions))]
        [NotifyPropertyChangedFor(nameof(BillingDescription))]
        private int _pauseDuration;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PauseDateFormatted))]
        private DateTime _pauseDate;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(NextBillingDateFormatted))]
        private DateTime _nextBillingDate;

        [ObservableProperty]
        private List<string> _benefitsList = new List<string>();

        public string DelayBillingTitle
        {
            get
            {
                return $"Would you like to delay billing for your Movie Club membership?";
            }
        }

        public string DelayInstructions
        {
            get
            {
                // The "C" format follows the current culture's currency rules, so the symbol and
                // decimal separator vary with device locale.
                return $"You can delay billing for {PauseDurationMessage} and continue to use your benefits for free, but you will not receive any new credits. " +
                    $"Your membership will automatically resume after {PauseDurationMessage} and you’ll be charged {ChargeAmount.ToString("C")} plus tax.";
            }
        }

        public string BillingTitle
        {
            get
            {
                return $"When will I be billed?";
            }
        }

        public string BillingDescription
        {
            get
            {
                return $"Your delayed billing will be effective today and will last for {PauseDurationMessage}.";
            }
        }

        public string BenefitsTitle
        {
            get
            {
                return $"What happens to my benefits?";
            }
        }

        public string PauseDurationMessage
        {
            get
            {
                // Only exactly 1 takes the singular, so a duration of 0 reads "0 months".
                return PauseDuration == 1 ? $"{PauseDuration} month" : $"{PauseDuration} months";
            }
        }
        public string PauseDateFormatted
        {
            get
            {
                // "d" prints the day without a leading zero (5 prints as "5"), while
                // NextBillingDateFormatted uses "dd" and prints "05".
                return PauseDate.ToString("MMMM d, yyyy");
            }
        }

        public string NextBillingDateFormatted
        {
            get
            {
                return NextBillingDate.ToString("MMMM dd, yyyy");
            }
        }

        public DelayBillingViewModel(ISubscriptionsClient subscriptionsClient)
        {
            _subscriptionsClient = subscriptionsClient;
            SetupBenefitsList();

            // Retrying reruns the same synchronous LoadData that Initialize uses.
            TryAgainCommand = SetupCommand(LoadData);
            AutoTrackTealiumPageView = true;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            Analytics.MeasureScreen(AnalyticsScreenNames.DelayBilling);
            LoadData();
        }

        /// <summary>
        /// A null parameter is logged, not propagated. The view model then has no main view model,
        /// and LoadData shows zero values.
        /// </summary>
        public void Prepare(Parameters parameter)
        {
            try
            {
                if (parameter != null)
                {
                    _subscriptionsMainViewModel = parameter.VM;
                }
                else
                {
                    // Thrown only so that the catch below logs it; navigation still continues.
                    throw new Exception("DelayBillingViewModel navigated to without required Parameters");
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        private void LoadData()
        {
            try
            {
                ShowTryAgain = false;
                IsBusy = true;
                ShowProgress();

                // The null-conditional fallbacks mean a missing main view model produces 0 rather
                // than an exception.
                ChargeAmount = _subscriptionsMainViewModel?.MovieClubPrice ?? 0;
                PauseDuration = _subscriptionsMainViewModel?.PauseDuration ?? 0;
                // The pause starts at the account's next billing date, not at today's date.
                PauseDate = Account.Instance.CustomerAcctStatus.NextBillingDate;
                // AddMonths clamps to the end of a shorter month: a pause date of the 31st plus
                // one month into a 30-day month lands on the 30th. With a duration of 0, both
                // dates are equal.
                NextBillingDate = PauseDate.AddMonths(PauseDuration);

                IsInitialized = true;
            }
            catch (Exception ex)
            {
                // On failure IsInitialized stays false, and the try-again option is shown so the
                // user can rerun LoadData.
                HandleException(ex, null, false);
                ShowTryAgain = true;
            }
            finally
            {
                IsBusy = false;
                DismissProgress();
            }
        }

        /// <summary>
        /// Called from the constructor, so the list is filled before any binding reads it.
        /// </summary>
        private void SetupBenefitsList()
        {
            BenefitsList = new List<string>
            {
                "You can continue to use your benefits for Free: 20% off snacks, waived online fees and member pricing for additional tickets.",
                "You will not receive any new credits during this time.",
                "You can resume your membership at any time to start receiving credits again."
            };
        }

        [RelayCommand]
        private async Task DelayBilling()
        {
            try
            {
                ShowProgress();

                var success = false;
                // Sends the current customer's id with the pause action; the result flag comes
                // from the response data.
                var response = await _subscriptionsClient.ChangeMembership(Account.Instance.Customer.Id, Framework.Enums.Subscriptions.Action.PauseMembership);
                success = response.Data.Success;

                if (success)
                {
                    // The summary is refreshed before the message goes out, so receivers that read
                    // the account see the paused state.
                    await Account.Instance.RefreshAccountSummary();
                    WeakReferenceMessenger.Default.Send(new SubscriptionMembershipChangedMessage(true));
                    SetActiveTab(Enums.MainPageTab.Rewards);
                    await Close();
                }
                else
                {
                    ShowAlert("Error", "Something went wrong.");
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are only logged, and the finally block still dismisses the
                // progress indicator.
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                DismissProgress();
            }
        }

        [RelayCommand]
        private async Task CancelDelayBilling()
        {
            // Closes without contacting the subscriptions client, so the membership is left
            // unchanged.
            await Close();
        }

        /// <summary>
        /// Navigation payload that gives this screen the main subscriptions view model it reads
        /// price and duration from.
        /// </summary>
        public class Parameters
        {
            public SubscriptionsMainViewModel VM { get; set; }

            public Parameters(SubscriptionsMainViewModel vm)
            {
                VM = vm;
            }
        }
    }
}

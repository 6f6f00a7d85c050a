/*
 * Shows the confirmation screen after a membership pause is scheduled, building its title, credits
 * text, pause date and next billing date. The dates come from one of two sources: Prepare copies
 * them from navigation parameters, or, when the parameters ask for service data, Initialize calls
 * LoadData to fetch them from the subscriptions client. Initialize reads the load flag that
 * Prepare stores, so Prepare has to run first for that choice to take effect. The pause and
 * billing dates are plain fields, so each path raises change notifications for their formatted
 * strings by hand.
 */
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class SubscriptionPauseConfirmationViewModel : TalvabexViewModel, ITalvabexViewModel<SubscriptionPauseConfirmationViewModel.Parameters>
    {
        /// <summary>
        /// Resolved from the service container in Initialize; only its PointsAvailable is read
        /// here, to fill the credits text.
        /// </summary>
        private AccountDashboardViewModel _dashboardVM;
        /// <summary>
        /// Set by Prepare from LoadDataFromService; false means the dates passed in the parameters
        /// are used as they are and no service call is made.
        /// </summary>
        private bool _loadData = false;
        [ObservableProperty]
        private string _contentTitle;
        [ObservableProperty]
        private string _pauseEffectiveMessage;
        [ObservableProperty]
        private List<string> _pauseBenefits = [];
        /// <summary>
        /// Plain fields rather than observable properties, so changing them does not refresh bound
        /// text; the code raises PauseDateFormatted and NextBillingDateFormatted itself after each
        /// change.
        /// </summary>
        private DateTime _pauseDate;
        private DateTime _nextBillingDate;
        [ObservableProperty]
        private string _subscriptionCreditsMessage;
        [ObservableProperty]
        private string _subscriptionSectionHeader;
        [ObservableProperty]
        private string _subscriptionCreditsText;
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ShowCreditsSection))]
        private int _totalCredits;
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PauseDurationMessage))]
        private int _pauseDuration;
        /// <summary>
        /// A one-month pause reads "1 Month" and a three-month pause reads "3 Months".
        /// </summary>
        public string PauseDurationMessage => PauseDuration <= 1 ? $"{PauseDuration} Month" : $"{PauseDuration} Months";
        public string PauseDateFormatted => _pauseDate.ToString("MMMM d, yyyy");
        /// <summary>
        /// The pause date prints the day unpadded and the next billing date pads it to two digits,
        /// so day 5 shows as 5 and 05 respectively.
        /// </summary>
        public string NextBillingDateFormatted => _nextBillingDate.ToString("MMMM dd, yyyy");
        public bool ShowCreditsSection => TotalCredits > 0;
        private readonly ISubscriptionsClient _subscriptionsClient;

        /// <summary>
        /// Navigation input for Prepare; the defaults describe a zero-month pause starting now with
        /// no service fetch.
        /// </summary>
        public class Parameters
        {
            public DateTime PauseDate { get; set; }
            public int PauseDuration { get; set; }
            public bool LoadDataFromService { get; set; }

            public Parameters()
            {
                LoadDataFromService = false;
                PauseDate = DateTime.Now;
                PauseDuration = 0;
            }
        }

        public SubscriptionPauseConfirmationViewModel(ISubscriptionsClient subscriptionsClient)
        {
            _subscriptionsClient = subscriptionsClient;
            AutoTrackTealiumPageView = true;
        }

        [RelayCommand]
        private async Task ViewMovieRewards()
        {
            await Close();
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            IsInitialized = false;

            _dashboardVM = ServiceHelper.GetService<AccountDashboardViewModel>();

            Analytics.MeasureScreen(AnalyticsScreenNames.SubscriptionPauseConfirmation);

            ContentTitle = "You've scheduled to pause your " + ProgramName + " membership";
            SubscriptionSectionHeader = "Your " + ProgramName + " Credits";
            // Derived from whatever _pauseDate holds at this point: the parameter date when
            // Prepare copied it, otherwise the default DateTime until LoadData overwrites both.
            _nextBillingDate = _pauseDate.AddMonths(PauseDuration);

            SubscriptionSectionHeader = "Your " + ProgramName + " Credits";
            SubscriptionCreditsText = $"You have {_dashboardVM.PointsAvailable}. Your membership credits will not expire while paused.";

            // Only the service path awaits LoadData here; with parameter data the dates were
            // already set in Prepare.
            if (_loadData)
            {
                await LoadData();
            }
        }

        public void Prepare(Parameters parameters)
        {
            _loadData = parameters.LoadDataFromService;

            if (!_loadData)
            {
                PauseDuration = parameters.PauseDuration;
                _pauseDate = parameters.PauseDate;
                // AddMonths keeps the day of month where it can and clamps it to the last day of a
                // shorter month, so a one-month pause from the 31st can end on the 28th, 29th or
                // 30th.
                _nextBillingDate = _pauseDate.AddMonths(PauseDuration);

                RaisePropertyChanged(nameof(PauseDateFormatted));

                RaisePropertyChanged(nameof(NextBillingDateFormatted));
            }
        }

        private async Task LoadData()
        {
            try
            {
                IsInitialized = false;
                IsBusy = true;
                // Caching is switched off on the injected client so the confirmation is read from
                // the service rather than from a stored response; the flag is left off afterwards.
                _subscriptionsClient.UseCaching = false;

                var confirmation = await _subscriptionsClient.GetMcPauseConfirmation(Account.Instance.Customer.Id);
                // When the response or its Data is null, nothing is changed and the screen keeps
                // its earlier values.
                if (confirmation?.Data != null)
                {
                    if (confirmation.Data.PauseDate.HasValue == true)
                    {
                        _pauseDate = confirmation.Data.PauseDate.Value;
                    }
                    else
                    {
                        // A missing pause date falls back to the current time so the next billing
                        // date can still be derived.
                        _pauseDate = DateTime.Now;
                    }
                    
                    PauseDuration = confirmation.Data.PauseDuration;
                    _nextBillingDate = _pauseDate.AddMonths(PauseDuration);
                    // Built after _pauseDate is assigned, because PauseDateFormatted reads that
                    // field at the moment it is called.
                    PauseEffectiveMessage = "Your membership will pause on " + PauseDateFormatted + ", your next scheduled billing date";
                    PauseBenefits = confirmation.Data.PauseBenefits;

                    RaisePropertyChanged(nameof(PauseDateFormatted));
                    RaisePropertyChanged(nameof(NextBillingDateFormatted));
                }
            }
            catch (Exception ex)
            {
                // Errors surface as an alert; IsBusy is still cleared in finally so the busy state
                // does not stay on.
                HandleException(ex, $"Error Loading {ProgramName} Pause Confirmation Data", false, HandleExceptionType.ShowAlert);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

/*
 * Presents a completed movie-club sign-up or membership payment. Prepare stores the parameters and
 * must run before Initialize. Initialize builds and starts the two child card view models, then
 * either fetches the confirmation by id through the subscriptions client or accepts a
 * PurchaseConfirmation already set on the base class. Every display property reads
 * PurchaseConfirmation through the SubscriptionConfirmation cast, so after a load
 * RaiseAllPropertiesChanged refreshes them all at once. Stop shuts the child view models down
 * before the base.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Confirmation of a movie-club sign-up: the membership bought, its price, tax, payments and
    /// next billing date. Loads the confirmation by number, or shows one handed over.
    /// </summary>
    public partial class SubscriptionConfirmationViewModel : PurchaseConfirmationViewModel, ITalvabexViewModel<SubscriptionConfirmationViewModel.Parameters>
    {
        private readonly ISubscriptionsClient _subscriptionsClient;
        /// <summary>
        /// Set only by Prepare, and read by LoadData when the service is asked for the
        /// confirmation.
        /// </summary>
        private long _confirmationId;
        /// <summary>
        /// When false, the confirmation must already be on PurchaseConfirmation before Initialize,
        /// or the screen stays uninitialized.
        /// </summary>
        private bool _loadDataFromService;

        [ObservableProperty]
        private bool _launchedFromSignUp;

        [ObservableProperty]
        private SignedOutUserSubscriptionViewModel _signedOutUserViewModel;

        [ObservableProperty]
        private MFAEnableCardViewModel _mFAEnableCardViewModel;

        public SubscriptionConfirmationViewModel(ISubscriptionsClient subscriptionsClient)
        {
            _subscriptionsClient = subscriptionsClient;
            Title = "Confirmation";
        }

        /// <summary>
        /// The as cast gives null when PurchaseConfirmation is unset or of another type, and every
        /// property below then yields null, empty text or false.
        /// </summary>
        public SubscriptionConfirmation SubscriptionConfirmation => PurchaseConfirmation as SubscriptionConfirmation;

        public string WelcomeTitle => $"Welcome to {ProgramName}!";
        public string WelcomeDescription => $"A confirmation has been sent to {SubscriptionConfirmation?.Email}.";
        /// <summary>
        /// Falls back to ProductName only when MembershipType is null; an empty MembershipType is
        /// kept as it is.
        /// </summary>
        public string MembershipLabel => SubscriptionConfirmation?.MembershipType ?? SubscriptionConfirmation?.ProductName;
        public string MembershipPriceString => SubscriptionConfirmation?.MembershipPrice.ToString("C") ?? string.Empty;
        /// <summary>
        /// A null confirmation makes the lifted comparison false, so a missing confirmation never
        /// shows the tax row.
        /// </summary>
        public bool ShowTax => SubscriptionConfirmation?.Tax > 0;
        public string TaxAmount => SubscriptionConfirmation?.Tax.ToString("C") ?? string.Empty;
        public string RecurringPaymentMessage => SubscriptionConfirmation == null
            ? string.Empty
            : $"Your membership renews automatically. Your next billing date is {SubscriptionConfirmation.NextBillingDate:MMMM d, yyyy}.";

        public void Prepare(Parameters parameters)
        {
            _confirmationId = parameters.ConfirmationId;
            _loadDataFromService = parameters.LoadDataFromService;
            LaunchedFromSignUp = parameters.LaunchedFromSignUp;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            SignedOutUserViewModel = new SignedOutUserSubscriptionViewModel();
            await SignedOutUserViewModel.Initialize();

            MFAEnableCardViewModel = new MFAEnableCardViewModel();
            await MFAEnableCardViewModel.Initialize();
            MFAEnableCardViewModel.Prepare(new MFAEnableCardViewModel.Parameter());

            if (_loadDataFromService)
            {
                await LoadData();
            }
            else
            {
                // No fetch is made here, so the screen counts as ready only if a confirmation was
                // already supplied.
                IsInitialized = PurchaseConfirmation != null;
            }
        }

        public override void Stop()
        {
            SignedOutUserViewModel?.Stop();
            MFAEnableCardViewModel?.Stop();
            base.Stop();
        }

        private async Task LoadData()
        {
            try
            {
                IsBusy = true;
                ShowProgress();
                var response = await _subscriptionsClient.SubscriptionsConfirmation(_confirmationId);
                // A null response or null Data throws, so the catch below reports it like any
                // other load failure and IsInitialized stays unset.
                PurchaseConfirmation = response?.Data ?? throw new InvalidOperationException($"Confirmation {_confirmationId} was not found.");
                IsInitialized = true;
                // The display properties are computed and have no change notices of their own, so
                // all of them are raised once the confirmation is in place.
                RaiseAllPropertiesChanged();
            }
            catch (Exception ex)
            {
                HandleException(ex, "Unable to load your confirmation", true);
            }
            finally
            {
                // Runs on success and on failure alike, so the busy flag and the progress
                // indicator never stay on.
                IsBusy = false;
                DismissProgress();
            }
        }

        [RelayCommand]
        private void TaxInfo()
        {
            // A blank or missing TaxDescription falls back to the fixed wording.
            ShowAlert("Tax", string.IsNullOrWhiteSpace(SubscriptionConfirmation?.TaxDescription)
                ? "Sales tax is charged on the membership price where the law requires it."
                : SubscriptionConfirmation.TaxDescription);
        }

        public class Parameters
        {
            public long ConfirmationId { get; set; }
            public bool LoadDataFromService { get; set; }
            public bool LaunchedFromSignUp { get; set; }
        }
    }
}

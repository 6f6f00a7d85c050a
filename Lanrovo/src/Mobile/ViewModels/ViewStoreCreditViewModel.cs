/*
 * Shows the signed-in customer's refundable store-credit balance and offers links to the matching
 * FAQ list and to the Movies tab. Initialize loads the total through the customer client while a
 * progress indicator is up. The finally block dismisses that indicator whether the call succeeds
 * or fails. Setting TotalBalance also raises a change notice for HasBalance.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ViewStoreCreditViewModel : TalvabexViewModel
    {
        private readonly ICustomerClient _customerClient;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasBalance))]
        private decimal totalBalance;

        public ViewStoreCreditViewModel()
        {
            _customerClient = ServiceHelper.GetService<ICustomerClient>();
            Title = "Lanrovo Cash";
        }

        public string StoreCreditHeaderText => $"Lanrovo Cash balance will automatically be applied on your next ticket purchase. Learn more in our ";
        /// <summary>
        /// True for any non-zero amount, so a negative balance also counts as having one.
        /// </summary>
        public bool HasBalance => TotalBalance != decimal.Zero;
        public string FaqLinkText => "Lanrovo Cash FAQ";

        public override async Task Initialize()
        {
            await base.Initialize();

            ShowProgress();

            try
            {
                var storeCreditSummaryResponse = await _customerClient.GetRefundableStoreCredits(Account.Instance.Customer.Id);
                // A null response or null Data falls back to zero, making HasBalance false; an
                // exception skips this line and keeps the previous value.
                TotalBalance = storeCreditSummaryResponse?.Data?.TotalBalance ?? Decimal.Zero;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                DismissProgress();
            }
        }

        [RelayCommand]
        private async Task ViewFaq()
        {
            await Navigate<FAQListViewModel, FAQListViewModel.Parameters>(new FAQListViewModel.Parameters 
            { 
                Category = FAQListViewModel.FaqCategory.LanrovoCash 
            }, true);
        }

        [RelayCommand]
        private async Task BrowseMovies()
        {
            // The tab is chosen before popping to root, so the root page comes back showing
            // Movies.
            SetActiveTab(MainPageTab.Movies);
            await ClearToRoot();
        }
    }
}

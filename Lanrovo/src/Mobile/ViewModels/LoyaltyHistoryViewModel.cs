/*
 * Shows a signed-in customer's loyalty history as two paged lists, redemptions and accumulations,
 * each grown by fetching the next block of entries from the loyalty client with the current list
 * length as the offset. Initialize calls LoadData, which starts both page loads together and waits
 * for both behind a progress indicator. Later calls to either LoadMore method append one more page
 * to that list. Each list has its own flag for whether more entries remain on the server and its
 * own loading flag, which is cleared in finally. Prepare can replace the default title with one
 * supplied by the caller.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LoyaltyHistoryViewModel : TalvabexViewModel<LoyaltyHistoryViewModel.Parameters>, ICloseOnSignOut
    {
        /// <summary>
        /// Navigation argument; Prepare reads only its title.
        /// </summary>
        public class Parameters
        {
            public string CustomTitle { get; set; }

            public Parameters(string customTitle)
            {
                this.CustomTitle = customTitle;
            }
        }

        public enum Tab
        {
            Experiences = 0,
            Connections = 1,
        }

        private const string INVOKED_FROM = "Reward History";
        /// <summary>
        /// Page size for every history request, so each LoadMore call adds at most 50 rows.
        /// </summary>
        private const int PAGING_COUNT = 50;
        private readonly ILoyaltyClient _loyaltyClient;
        /// <summary>
        /// Resolves to -1 when nobody is logged in, and the LoadMore methods pass it to the client
        /// as is.
        /// </summary>
        public int CustomerId => Account.Instance.IsLoggedIn ? Account.Instance.Customer.Id : -1;

        [ObservableProperty] Tab _selectedTab;
        [ObservableProperty] ObservableCollection<LoyaltyAccumulationViewModel> _accumulations;
        [ObservableProperty] bool _moreAccumulations;
        [ObservableProperty] bool _isLoadingMoreAccumulations;
        [ObservableProperty] ObservableCollection<LoyaltyRedemptionViewModel> _redemptions;
        [ObservableProperty] bool _moreRedemptions;
        [ObservableProperty] bool _isLoadingMoreRedemptions;

        public LoyaltyHistoryViewModel(ILoyaltyClient loyaltyClient)
        {
            _loyaltyClient = loyaltyClient;
            // The Connections tab is selected first, with the matching default title.
            this.SelectedTab = Tab.Connections;
            this.Accumulations = new ObservableCollection<LoyaltyAccumulationViewModel>();
            this.MakeThreadSafe(this.Accumulations);
            this.Redemptions = new ObservableCollection<LoyaltyRedemptionViewModel>();
            this.MakeThreadSafe(this.Redemptions);
            this.Title = "Connections History";
            this.AutoTrackTealiumPageView = true;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltyHistory);
            // Runs after base initialization, so the first pages load once the base setup is done.
            await LoadData(Account.Instance.Customer.Id);
        }

        public async Task LoadData(int customerId)
        {
            this.IsBusy = true;
            this.ShowProgress();
            try
            {
                // Both tasks start before either is awaited, so the two history requests run
                // concurrently.
                var redemptionTask = this.LoadMoreRedemptions();
                var accumulationTask = this.LoadMoreAccumulations();

                // Each LoadMore method catches and handles its own exceptions, so one list failing
                // does not by itself stop the other list or skip IsInitialized.
                await Task.WhenAll(redemptionTask, accumulationTask);

                this.IsInitialized = true;
            }
            catch (Exception e)
            {
                this.HandleException(e, "Loading History");
            }
            finally
            {
                this.DismissProgress();
                this.IsBusy = false;
            }
        }

        public async Task LoadMoreRedemptions()
        {
            IsLoadingMoreRedemptions = true;
            try
            {
                // The offset is the number of rows already shown: the first call asks from 0, and
                // after one full page the next asks from 50.
                var response = await _loyaltyClient.RedemptionHistory(CustomerId, Redemptions.Count, PAGING_COUNT, true);
                Redemptions.AddRange(
                    response.Data.RedemptionHistory.Select(p =>
                        new LoyaltyRedemptionViewModel { Redemption = p }));

                // Compares the rows held with the server's total; with a total of 120, pages of
                // 50, 50 and 20 give true, true, then false.
                MoreRedemptions = Redemptions.Count < response.Data.RedemptionsCount;
            }
            catch (Exception e)
            {
                this.HandleException(e, "Loading More Rewards");
            }
            finally
            {
                IsLoadingMoreRedemptions = false;
            }
        }

        public async Task LoadMoreAccumulations()
        {
            IsLoadingMoreAccumulations = true;
            try
            {
                // Uses the same offset scheme as redemptions, with the accumulation list length as
                // the offset.
                var response = await _loyaltyClient.AccumulationHistory(CustomerId, Accumulations.Count, PAGING_COUNT, true);
                Accumulations.AddRange(
                    response.Data.AccumulationHistory.Select(p =>
                        new LoyaltyAccumulationViewModel() { Accumulation = p }));

                // Becomes false once every accumulation reported by the server is in the list.
                MoreAccumulations = Accumulations.Count < response.Data.AccumulationsCount;
            }
            catch (Exception e)
            {
                this.HandleException(e, "Loading More Points");
            }
            finally
            {
                IsLoadingMoreAccumulations = false;
            }
        }

        /// <summary>
        /// The generated command opens the tapped redemption's reward and labels the source as
        /// "Reward History".
        /// </summary>
        [RelayCommand]
        private async Task OpenRedemptiond(LoyaltyRedemptionViewModel vm) =>
            await ShowCustomerReward(vm.Redemption, INVOKED_FROM);

        public override void Prepare(LoyaltyHistoryViewModel.Parameters parameter)
        {
            // A null parameter or a blank title keeps "Connections History".
            if (parameter != null && !string.IsNullOrWhiteSpace(parameter.CustomTitle))
            {
                this.Title = parameter.CustomTitle;
            }
        }
    }
}

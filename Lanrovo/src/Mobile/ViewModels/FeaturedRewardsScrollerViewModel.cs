/*
 * Loads featured rewards for the current customer and exposes them, with visibility flags, to a
 * rewards scroller. The constructor marks the view model busy and sets the try-again texts and
 * command. LoadData then resets the flags, calls the loyalty client, wraps each result in a mini
 * view model and swaps the bound collection on the main thread. A failure is logged and turned
 * into a try-again state, or rethrown if no try-again command was given. Tapping a reward opens it
 * only for signed-in users.
 */
using Lanrovo.Framework.Enums;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class FeaturedRewardsScrollerViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        ObservableRangeCollection<LoyaltyCustomerRewardMiniViewModel> _featuredRewards = new ObservableRangeCollection<LoyaltyCustomerRewardMiniViewModel>();

        [ObservableProperty]
        bool _showFeaturedRewardsTitle;

        [ObservableProperty]
        bool _showFeaturedRewardsItems;

        [ObservableProperty]
        bool _showFeaturedRewards;

        readonly ILoyaltyClient _loyaltyClient;

        /// <summary>
        /// The tryAgainCommand argument also decides how LoadData handles errors: with null,
        /// exceptions propagate to the caller instead of showing the try-again prompt.
        /// </summary>
        public FeaturedRewardsScrollerViewModel(ICommand tryAgainCommand)
        {
            // The client is resolved once from the service locator and reused for every LoadData
            // call.
            _loyaltyClient = ServiceHelper.GetService<ILoyaltyClient>();
            // Starting busy lets the view show a loading state before the first LoadData call;
            // only LoadData's finally block clears it.
            IsBusy = true;
            TryAgainHeaderText = "Unable to download featured rewards";
            TryAgainHelpText = "Make sure you have a valid connection. Pull to refresh or tap Try Again";
            TryAgainCommand = tryAgainCommand;
        }

        public async Task LoadData()
        {
            // -1 is sent when there is no customer or its Id is not positive; for example, Id 42
            // is sent as is and Id 0 becomes -1.
            int customerId = -1;
            if (Account.Instance.Customer != null)
            {
                customerId = Account.Instance.Customer.Id > 0 ? Account.Instance.Customer.Id : -1;
            }


            // Each reload starts with the section visible but its title, items and try-again
            // prompt hidden.
            ShowFeaturedRewardsTitle = false;
            ShowFeaturedRewardsItems = false;
            ShowFeaturedRewards = true;
            ShowTryAgain = false;
            IsBusy = true;

            try
            {
                var customerRewards = await _loyaltyClient.FeaturedRewardsMiniAsync(customerId, MobileApp.Instance.Platform, 5); 
                // An empty Data list hides the whole section rather than showing an empty
                // scroller.
                if (customerRewards.Data.Count > 0) {

                    var customerRewardMiniViewModels = customerRewards.Data.Select(x =>
                    {
                        return new LoyaltyCustomerRewardMiniViewModel(x, true, Lanrovo.Framework.Enums.Loyalty.Mode.AvailableRewards);
                    }).ToList();
                    // The collection swap and the flags that reveal it run together on the UI
                    // thread, because the collection is data-bound.
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        ReinitializeFeaturedRewards(customerRewardMiniViewModels);

                        ShowFeaturedRewardsTitle = true;
                        ShowFeaturedRewardsItems = true;
                    });
                } else { 
                    ShowFeaturedRewards = false;
                    ShowFeaturedRewardsItems = false;
                    ShowFeaturedRewardsTitle = false;
                }
            }
            catch (Exception ex)
            {
              // Without a try-again command, the exception goes to the caller. With one, the title
              // stays visible, the items are emptied and the prompt is shown.
              if (TryAgainCommand != null)
                {
                    MobileApp.Instance.LogException(ex);
                    ShowFeaturedRewardsTitle = true;
                    ShowFeaturedRewardsItems = false;  
                    // Passing null leaves an empty collection, so no earlier rewards remain on
                    // screen under the error.
                    ReinitializeFeaturedRewards(null);  
                    ShowTryAgain = true;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Runs on success, on an empty result, on a handled error and on a rethrow, so the
                // loading state always ends.
                IsBusy = false;
            }
        }

        [RelayCommand]
        async Task NavigateToReward(LoyaltyCustomerRewardMiniViewModel rewardVM)
        {
            // Signed-out users get an alert and are not taken to the reward.
            if (!Account.Instance.IsLoggedIn)
            {
                ShowAlert("Please Sign In", $"Please sign in or create an account to view reward details.", "OK");
                return;
            }

            // A null item or an item with no Reward is ignored.
            if (rewardVM?.Reward != null)
            {
                await this.ShowCustomerReward(rewardVM.Reward);
            }
        }

        /// <summary>
        /// Assigns a new collection instead of clearing the old one, so the FeaturedRewards change
        /// notification fires for bindings. A null or empty list gives an empty collection.
        /// </summary>
        void ReinitializeFeaturedRewards(List<LoyaltyCustomerRewardMiniViewModel>? customerRewardMiniViewModels = null)
        {

            try
            {
                FeaturedRewards = new ObservableRangeCollection<LoyaltyCustomerRewardMiniViewModel>();
                if (customerRewardMiniViewModels != null && customerRewardMiniViewModels.Count > 0)
                {
                    FeaturedRewards.AddRange(customerRewardMiniViewModels, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                }

                // MakeThreadSafe is applied to each new instance, because every reload replaces
                // the collection.
                MakeThreadSafe(FeaturedRewards);

            }
            catch(Exception ex)
            {
                // Errors here are only logged, so LoadData still goes on to set its visibility
                // flags.
                MobileApp.Instance?.LogException(ex);
            }
        }
    }
}

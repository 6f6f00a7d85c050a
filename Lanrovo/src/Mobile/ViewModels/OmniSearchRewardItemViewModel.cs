/*
 * Wraps one loyalty reward search result and offers a command that leaves any open modal and
 * switches to the Rewards tab. For a logged-in customer, it also loads that reward's customer
 * details and shows them.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class OmniSearchRewardItemViewModel : TalvabexViewModel
    {
        private readonly ILoyaltyClient _loyaltyClient;
        public LoyaltyReward Reward { get; set; }

        public OmniSearchRewardItemViewModel(LoyaltyReward reward)
        {
            // The loyalty client is resolved from the service container at construction rather
            // than passed in.
            _loyaltyClient = ServiceHelper.GetService<ILoyaltyClient>();
            Reward = reward;
        }

        [RelayCommand]
        private async Task ViewReward()
        {
            if (InModalNavigation)
                await DismissModal();
            SetActiveTab(MainPageTab.Rewards);
            // A signed-out user only gets the tab switch, and no reward is loaded.
            if (Account.Instance.IsLoggedIn)
            {
                try
                {
                    IsBusy = true;
                    ServiceCallException = null;

                    var rewardDetailResponse = await _loyaltyClient.GetCustomerLoyaltyReward(Account.Instance.Customer.Id, Reward.Id);
                    // A response without Data, or without a Reward, shows nothing and raises no
                    // error.
                    if (rewardDetailResponse?.Data != null)
                    {
                        var reward = rewardDetailResponse.Data.Reward;
                        if (reward != null)
                        {
                            await ShowCustomerReward(reward);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are wrapped with a message and logged, not rethrown, and the
                    // finally block clears IsBusy on every path.
                    Lanrovo.Mobile.MobileApp.Instance.LogException(new Exception("Unable to load Reward.", ex));
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }
    }
}

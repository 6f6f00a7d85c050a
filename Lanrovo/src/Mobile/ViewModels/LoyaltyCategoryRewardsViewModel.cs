/*
 * Lists the rewards that belong to one loyalty category. Initialize stores the category, command
 * and mode, then wraps each matching reward in a LoyaltyCustomerRewardMiniViewModel.
 */
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class LoyaltyCategoryRewardsViewModel : TalvabexViewModel
    {
        #region Constructors
        public LoyaltyCategoryRewardsViewModel()
        {
            Rewards = new ObservableCollection<LoyaltyCustomerRewardMiniViewModel>();
            MakeThreadSafe(Rewards);
        }
        #endregion

        #region Properties

        public LoyaltyCategory Category { get; protected set; }

        public ObservableCollection<LoyaltyCustomerRewardMiniViewModel> Rewards { get; protected set; }

        public ICommand RewardSelected { get; protected set; }

        public Mode SelectedMode { get; set; }

        /// <summary>
        /// A category named "ALL" takes every reward. Otherwise a reward is kept when any of its
        /// Categories has the same Name. Rewards is not cleared first, so each call appends to it.
        /// </summary>
        public void Initialize(LoyaltyCategory category, ObservableCollection<LoyaltyCustomerRewardMini> rewards, ICommand rewardsSelectedCommand, Mode mode)
        {
            Category = category;
            RewardSelected = rewardsSelectedCommand;
            SelectedMode = mode;
            Title = Category.Name;

            // Only the first matching reward is created with this flag set to true, and every
            // later one gets false.
            bool firstAppeared = true;
            foreach (LoyaltyCustomerRewardMini reward in rewards.Where(reward => reward.Categories.Any(cat => cat.Name == Category.Name) || category.Name == "ALL"))
            {
                Rewards.Add(new LoyaltyCustomerRewardMiniViewModel(reward, firstAppeared, mode));
                firstAppeared = false;
            }

        }
        #endregion
    }
}

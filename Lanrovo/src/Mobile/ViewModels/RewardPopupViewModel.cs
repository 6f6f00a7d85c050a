/*
 * Wraps a loyalty reward for a popup, stripping leading carriage returns and line feeds from its
 * description before storing it.
 */
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
	public class RewardPopupViewModel : TalvabexViewModel
	{
		public LoyaltyCustomerRewardMini Reward { get; protected set; }

		public RewardPopupViewModel(LoyaltyCustomerRewardMini reward)
		{
			//Remove junk chars from leading new lines
			if(reward.Description != null)
				reward.Description = reward.Description.TrimStart(['\r', '\n']);

			Reward = reward;
		}
	}
}

/*
 * View model for a rewards screen. Initialize seeds the points and redeemed counts from the
 * dashboard view model, then GetData asks the loyalty client for a summary and turns its two
 * reward lists into item view models. The visibility flags are computed from
 * InitialLoadAttemptComplete, the list counts and the sign-in state. Redemption events raised by
 * three other view models trigger an account refresh followed by a reload. Most navigation
 * commands return without doing anything when the user is signed out.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lanrovo.Framework.Enums;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;

namespace Lanrovo.Mobile.ViewModels;

public partial class LoyaltyMainMiniViewModel : TalvabexViewModel, ICloseOnSignOut
{
	/// <summary>
	/// Passed to Summaryv4Async as the result counts for the available and redeemed reward lists.
	/// </summary>
	const int AVAIL_REWARDS_RESULT_COUNT = 5;
	const int REDEEM_REWARDS_RESULT_COUNT = 5;

	/// <summary>
	/// Source label that the two item-selection commands pass to ShowCustomerReward; RewardSelected
	/// passes an empty string instead.
	/// </summary>
	private const string INVOKED_FROM = "Rewards Page";

	readonly ILoyaltyClient _loyaltyClient;
	private AccountDashboardViewModel _dashboardVM;

	public bool ShowFeaturedRewardsTitle => ShowFeaturedRewards || ShowNoFeaturedRewardsText;
	/// <summary>
	/// This stays false until a load attempt finishes, so during a load neither the list nor the
	/// empty-state text is shown.
	/// </summary>
	public bool ShowFeaturedRewards => (InitialLoadAttemptComplete && AvailableRewards != null && AvailableRewards.Count > 0);
	public bool ShowNoFeaturedRewardsText => InitialLoadAttemptComplete && !ShowFeaturedRewards;

	public string FAQTitle => "Questions?";
	public string FAQDetails => "Get answers about points, rewards, and everything else Connections in the Lanrovo Connections FAQ.";
	public string FAQButtonTitle => "CONNECTIONS FAQ";
	/// <summary>
	/// IsInitialized becomes true only at the end of a successful LoadData, so after a failed load
	/// this reads as an error message, and after a successful empty load it reads as the "no
	/// rewards" message.
	/// </summary>
	public string NoFeaturedRewardsText => !IsInitialized ? "Unable to load Featured Rewards at this time." : "Currently there are no rewards available to redeem. Keep saving your points and check back soon for more rewards.";

	public bool ShowYourRewardsTitle => ShowYourRewards || ShowNoYourRewardsText;
	/// <summary>
	/// Unlike the featured section, this section is also hidden when the user is signed out.
	/// </summary>
	public bool ShowYourRewards => (InitialLoadAttemptComplete && RedeemedRewards != null && RedeemedRewards.Count > 0 && IsSignedIn);
	public bool ShowNoYourRewardsText => InitialLoadAttemptComplete && !ShowYourRewards && IsSignedIn;
	public string NoYourRewardsText => !IsInitialized ? "Unable to load Your Rewards at this time." : "Your redeemed rewards will be shown here while they’re active and can be used. Your past rewards that are no longer active (used coupons, expired rewards, " +
			"ordered physical rewards) can be found in your Movie Rewards History.";
	public string LoyaltyId => Account.Instance.LoyaltyID;
	public string ConnectionsBannerUrl => MobileApp.Instance.Settings.ConnectionsBannerUrl;
	public string CustomerId => Account.Instance.CustomerID;

	[ObservableProperty]
	private string _userName;

	[ObservableProperty]
	private bool _initialLoadAttemptComplete;

	[ObservableProperty]
	private LoyaltySummaryv3 _loyaltySummary;

	[ObservableProperty]
	private ObservableCollection<LoyaltyCustomerRewardMini> _availableRewards;

	[ObservableProperty]
	private ObservableCollection<LoyaltyCustomerRewardMiniViewModel> _availableRewardsVM = new ObservableCollection<LoyaltyCustomerRewardMiniViewModel>();

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(ShowYourRewards))]
	[NotifyPropertyChangedFor(nameof(ShowNoYourRewardsText))]
	private ObservableCollection<LoyaltyCustomerRewardMini> _redeemedRewards;

	[ObservableProperty]
	private ObservableCollection<LoyaltyCustomerRewardMiniViewModel> _redeemedRewardsVM = new ObservableCollection<LoyaltyCustomerRewardMiniViewModel>();

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(PointsAvailableString))]
	private int? _pointsAvailable;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(TotalRedeemedRewardsCountString))]
	private int? _totalRedeemedRewardsCount;

	[ObservableProperty]
	private bool _expandRules;

	/// <summary>
	/// Shows the value as a plain integer, for example 1500 gives "1500", and null gives "--".
	/// Initialize replaces a null dashboard value with 0, so after Initialize this shows "0" rather
	/// than "--".
	/// </summary>
	public string PointsAvailableString => PointsAvailable.HasValue ? PointsAvailable.Value.ToString("#0") : "--";
	public string TotalRedeemedRewardsCountString => TotalRedeemedRewardsCount.HasValue ? TotalRedeemedRewardsCount.Value.ToString("#0") : "--";

	public bool IsSignedIn => Account.Instance.IsLoggedIn;
	public bool IsSignedOut => !IsSignedIn;

	public LoyaltyMainMiniViewModel(ICommand tryAgainCommand)
	{
		_loyaltyClient = ServiceHelper.GetService<ILoyaltyClient>();

		TryAgainCommand = tryAgainCommand;
		Title = "Rewards";

		// The item view model collections are created once and reused across loads, so they are
		// registered here; the reward collections are replaced on every load and are registered in
		// LoadData instead.
		MakeThreadSafe(RedeemedRewardsVM);
		MakeThreadSafe(AvailableRewardsVM);

		// These are static events, so the handlers keep this instance reachable until Stop removes
		// them.
		LoyaltyShippingReviewViewModel.RewardRedeemed += Reward_Redeemed;
		LoyaltySweepstakesReviewViewModel.RewardRedeemed += Reward_Redeemed;
		LoyaltyRedeemViewModel.RewardRedeemed += Reward_Redeemed;

		AutoTrackTealiumPageView = true;
	}

	public async Task Initialize(bool loadData = true)
	{
		await base.Initialize();

		// Reset so that the empty-state texts use their error wording until a load succeeds.
		IsInitialized = false;

		_dashboardVM = ServiceHelper.GetService<AccountDashboardViewModel>();

		// A null value on the dashboard becomes 0 here.
		PointsAvailable = _dashboardVM.PointsAvailable.HasValue ? _dashboardVM.PointsAvailable.Value : 0;
		TotalRedeemedRewardsCount = _dashboardVM.TotalRedeemedRewardsCount.HasValue ? _dashboardVM.TotalRedeemedRewardsCount.Value : 0;

		// Passing false lets a caller run the base setup now and call GetData later.
		if (loadData)
		{
			await GetData();
		}
	}

	public async Task GetData()
	{
		// GetData absorbs any load failure: it logs the error and shows the try-again option
		// instead of throwing.
		ShowTryAgain = false;

		try
		{
			if (Account.Instance.IsLoggedIn)
			{
				await LoadData(Account.Instance.Customer.Id, MobileApp.Instance.Platform);
			}
			else
			{
				// -1 is sent as the customer id when no user is signed in.
				await LoadData(-1, MobileApp.Instance.Platform);
			}
		}
		catch (Exception error)
		{
			ShowTryAgain = true;
			MobileApp.Instance.LogException(error);
		}
	}

	public override void Stop()
	{
		base.Stop();

		LoyaltyShippingReviewViewModel.RewardRedeemed -= Reward_Redeemed;
		LoyaltySweepstakesReviewViewModel.RewardRedeemed -= Reward_Redeemed;
		LoyaltyRedeemViewModel.RewardRedeemed -= Reward_Redeemed;
	}

	/// <summary>
	/// The account summary is refreshed before reloading, so the reload reads the updated customer.
	/// This is an async void event handler, so exceptions from the refresh are caught and logged here.
	/// </summary>
	private async void Reward_Redeemed(object sender, LoyaltyRedemptionResult e)
	{
		try
		{
			// The account is refreshed first, so the reload that follows reads the updated
			// customer.
			await Account.Instance.RefreshAccountSummary(false);
			await GetData();
		}
		catch (Exception error)
		{
			MobileApp.Instance.LogException(error);
		}
	}

	public async Task LoadData(int customerId, Framework.Enums.Mobile.Platform platform)
	{
		try
		{
			IsInitialized = false;
			IsBusy = true;
			ServiceCallException = null;

			// Caching is turned off before the call, so a reload after a redemption does not get
			// an older cached summary.
			_loyaltyClient.UseCaching = false;

			IsBusy = true;

			var summary = await _loyaltyClient.Summaryv4Async(customerId, platform, AVAIL_REWARDS_RESULT_COUNT, REDEEM_REWARDS_RESULT_COUNT);

			// When the first name is blank or whitespace, the fallback name "MovieGoer" is used.
			UserName = string.IsNullOrWhiteSpace(Account.Instance.Customer.FirstName) ? "MovieGoer" : Account.Instance.Customer.FirstName;
			AvailableRewards = new ObservableCollection<LoyaltyCustomerRewardMini>(summary.Data.AvailableRewards);
			MakeThreadSafe(AvailableRewards);
			RedeemedRewards = new ObservableCollection<LoyaltyCustomerRewardMini>(summary.Data.RedeemedRewards);
			MakeThreadSafe(RedeemedRewards);

			// When the new list is empty, the previous item view models are left in place; the
			// Show flags read RedeemedRewards, so that section is hidden anyway.
			if (RedeemedRewards != null && RedeemedRewards.Any())
			{
				RedeemedRewardsVM.Clear();
				// The second argument marks the first reward: in a list of three, the reward at
				// index 0 gets true and the other two get false.
				RedeemedRewardsVM.AddRange(RedeemedRewards.Select(reward => new LoyaltyCustomerRewardMiniViewModel(reward, RedeemedRewards.IndexOf(reward) == 0, Lanrovo.Framework.Enums.Loyalty.Mode.RedeemedRewards)));
			}

			if (AvailableRewards != null && AvailableRewards.Any())
			{
				AvailableRewardsVM.Clear();
				AvailableRewardsVM.AddRange(AvailableRewards.Select(reward => new LoyaltyCustomerRewardMiniViewModel(reward, AvailableRewards.IndexOf(reward) == 0, Lanrovo.Framework.Enums.Loyalty.Mode.AvailableRewards)));
			}

			IsInitialized = true;
		}
		catch (Exception ex)
		{
			// The error is wrapped and rethrown, and GetData catches it. The finally block still
			// runs, so InitialLoadAttemptComplete becomes true even after a failure.
			throw new Exception("Error loading LoyaltyData", ex);
		}
		finally
		{
			IsBusy = false;
			InitialLoadAttemptComplete = true;
			// The computed properties such as ShowFeaturedRewards and NoFeaturedRewardsText have
			// no change notification of their own, so this call refreshes them after each load.
			RaiseAllPropertiesChanged();
		}
	}

	[RelayCommand]
	private void CloseConnections()
	{
		Close();
	}

	[RelayCommand]
	private async Task AvailableRewardSelected(LoyaltyCustomerRewardMiniViewModel vm)
	{
		try
		{
			// A signed-out user tapping an item gets no response.
			if (!IsSignedIn)
			{
				return;
			}

			if (vm?.Reward is null)
			{
				return;
			}

			// The third argument is false here and true in RedeemedRewardSelected; it tells
			// ShowCustomerReward which list the reward came from.
			await ShowCustomerReward(vm.Reward, INVOKED_FROM, false);
		}
		catch (Exception error)
		{
			MobileApp.Instance.LogException(error);
		}
	}

	[RelayCommand]
	private async Task RedeemedRewardSelected(LoyaltyCustomerRewardMiniViewModel vm)
	{
		try
		{
			if (!IsSignedIn)
			{
				return;
			}

			if (vm?.Reward is null)
			{
				return;
			}

			await ShowCustomerReward(vm.Reward, INVOKED_FROM, true);
		}
		catch (Exception error)
		{
			MobileApp.Instance.LogException(error);
		}
	}

	[RelayCommand]
	private void HistorySelected()
	{
		Navigate<LoyaltyHistoryViewModel>(true);
	}

	[RelayCommand]
	private void ViewAllAvailableSelected()
	{
		if (!IsSignedIn)
		{
			return;
		}

		// No navigation happens when the list is empty.
		if (AvailableRewards.Count() < 1)
		{
			return;
		}

		var parameters = new LoyaltyRewardsViewModel.Parameters()
		{
			Mode = Mode.AvailableRewards
		};

		Navigate<LoyaltyRewardsViewModel, LoyaltyRewardsViewModel.Parameters>(parameters, true);
	}

	[RelayCommand]
	private void ViewAllRedeemedSelected()
	{
		if (!IsSignedIn)
		{
			return;
		}

		// The same checks as ViewAllAvailableSelected, applied to the redeemed list.
		if (RedeemedRewards.Count < 1)
		{
			return;
		}

		var parameters = new LoyaltyRewardsViewModel.Parameters()
		{
			Mode = Mode.RedeemedRewards
		};

		Navigate<LoyaltyRewardsViewModel, LoyaltyRewardsViewModel.Parameters>(parameters, true);
	}

	[RelayCommand]
	private void FaqSelected()
	{
		var parameters = new FAQListViewModel.Parameters()
		{
			Category = FAQListViewModel.FaqCategory.Connections
		};

		Navigate<FAQListViewModel, FAQListViewModel.Parameters>(parameters, true);
	}

	[RelayCommand]
	private async Task RewardSelected(LoyaltyCustomerRewardViewModel vm)
	{
		if (!IsSignedIn)
		{
			return;
		}

		// This command takes the full reward view model type and has no try/catch, so any
		// exception goes to the command's caller.
		await ShowCustomerReward(vm.Reward, "", false);
	}

	[RelayCommand]
	private void SignInSelected()
	{
		// RequestedBy tells the sign-in page that the loyalty screen asked for the sign-in.
		Navigate<SignInViewModel, SignInViewModel.Parameter>(new SignInViewModel.Parameter { RequestedBy = MustBeLoggedInPages.Loyalty }, true);
	}

	[RelayCommand]
	private void RegisterSelected()
	{
		Navigate<RegisterViewModel, RegisterViewModel.Parameters>(new RegisterViewModel.Parameters { RequestedBy = MustBeLoggedInPages.Loyalty }, true);
	}

	[RelayCommand]
	private void ToggleExpirationRulePanel()
	{
		ExpandRules = !ExpandRules;
	}

	/// <summary>
	/// Static entry point: when the app is online it opens this page; when offline it opens the
	/// offline rewards page only for a signed-in user and otherwise shows an alert.
	/// </summary>
	public static async Task ShowLoyalty(TalvabexViewModel viewModel)
	{
		if (MobileApp.Instance.Mode == MobileAppMode.Online)
		{
			await viewModel.Navigate<LoyaltyMainMiniViewModel>(true);
		}
		else
		{
			if (Account.Instance.IsLoggedIn)
			{
				await viewModel.Navigate<OfflineRewardsViewModel>(true);
			}
			else
			{
				viewModel.ShowAlert("Offline", "You must have previously signed in to access Connections offline", "OK");
			}
		}
	}
}

/*
 * Fetches a customer's subscription credit history and exposes it as four bindable sections:
 * upcoming, available, used and expired. The constructor reads the pass count from the dashboard
 * view model and creates the section collections. Initialize then resolves the subscriptions main
 * view model and loads the history. The available, used and expired sections keep their full lists
 * in private fields, show the first 25 items, and let commands append 25 more at a time. The
 * computed visibility and header properties raise no notifications of their own, so each change to
 * a collection is followed by manual RaisePropertyChanged calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieRewardsHistoryCreditViewModel : TalvabexViewModel
{
	[ObservableProperty]
	private bool _updgradeVisible;

	[ObservableProperty]
	private bool _showCreditsPanel;

	[ObservableProperty]
	private bool _showCredits;

	[ObservableProperty]
	private string _availableCredits;

	[ObservableProperty]
	private string _availableCreditsMessage;

	[ObservableProperty]
	private ObservableRangeCollection<SubscriptionCreditHistoryItemViewModel> _upcomingCreditItems;

	[ObservableProperty]
	private ObservableRangeCollection<SubscriptionCreditHistoryItemViewModel> _availableCreditItems;

	[ObservableProperty]
	private ObservableRangeCollection<SubscriptionCreditHistoryItemViewModel> _usedCreditItems;

	[ObservableProperty]
	private ObservableRangeCollection<SubscriptionCreditHistoryItemViewModel> _expiredCreditItems;

	[ObservableProperty]
	private Message _creditHistoryMessage;

	[ObservableProperty]
	private SubscriptionsMainViewModel _subscriptionsMainVM;

	/// <summary>
	/// This and the other computed properties are read from the collections on demand, so a binding
	/// refreshes only when the matching RaisePropertyChanged call is made.
	/// </summary>
	public bool ShowUpcomingCredits { get { return UpcomingCreditItems.Count > 0; } }

	/// <summary>
	/// Upcoming items are never paged, so counting the displayed collection gives the full total.
	/// </summary>
	public string UpcomingCreditsSectionHeader { get { return $"Upcoming Credits ({UpcomingCreditItems.Count})"; } }

	public bool ShowAvailableCredits { get { return AvailableCreditItems.Count > 0; } }

	/// <summary>
	/// The header counts the full list, not the displayed page: with 60 available credits and 25
	/// shown, it reads "Available Credits (60)".
	/// </summary>
	public string AvailableCreditsSectionHeader { get { return $"Available Credits ({_availCreditList.Count })"; } }

	public bool ShowUsedCredits { get { return UsedCreditItems.Count > 0; } }

	public string UsedCreditsSectionHeader { get { return $"Used Credits ({_usedCreditList.Count })"; } }

	public bool ShowExpiredCredits { get { return ExpiredCreditItems.Count > 0; } }

	public string ExpiredCreditsSectionHeader { get { return $"Expired Credits ({_expiredCreditList.Count })"; } }

	/// <summary>
	/// This is true while some items are still hidden. With 60 items, it is true at 25 and 50 shown
	/// and false at 60.
	/// </summary>
	public bool ShowAvailLoadMore { get { return AvailableCreditItems.Count < _availCreditList.Count; } }

	public bool ShowUsedLoadMore { get { return UsedCreditItems.Count < _usedCreditList.Count; } }

	public bool ShowExpiredLoadMore { get { return ExpiredCreditItems.Count < _expiredCreditList.Count; } }

	/// <summary>
	/// Only upcoming and available credits decide this; used and expired history does not hide the
	/// message.
	/// </summary>
	public bool ShowNoCreditsMessage { get { return !this.ShowUpcomingCredits && !this.ShowAvailableCredits; } }

	/// <summary>
	/// Page size for both the first fill and each load-more step.
	/// </summary>
	private const int TAKE_COUNT = 25;

	private readonly ISubscriptionsClient _subscriptionsClient;
	/// <summary>
	/// These lists start empty so that the headers and load-more flags read zero before any load
	/// has run.
	/// </summary>
	private List<SubscriptionCreditHistoryItemViewModel> _availCreditList = new List<SubscriptionCreditHistoryItemViewModel>();
	private List<SubscriptionCreditHistoryItemViewModel> _usedCreditList = new List<SubscriptionCreditHistoryItemViewModel>();
	private List<SubscriptionCreditHistoryItemViewModel> _expiredCreditList = new List<SubscriptionCreditHistoryItemViewModel>();

	public MovieRewardsHistoryCreditViewModel(bool showCreditsPanel)
	{
		Title = "Credits";
		_subscriptionsClient = ServiceHelper.GetService<ISubscriptionsClient>();

		// This is null when no dashboard view model resolves or it has no pass count, which turns
		// ShowCredits off.
		int? passesAvailable = ServiceHelper.GetService<AccountDashboardViewModel>()?.PassesAvailable;

		UpdgradeVisible = false;
		ShowCreditsPanel = showCreditsPanel;
		ShowCredits = passesAvailable.HasValue;
		// For example, a pass count of 3 gives "You have 3 credits" and "Available Credits (3)".
		AvailableCredits = ShowCredits ? $"You have {passesAvailable} credits" : $"You don't have any movie credits";
		AvailableCreditsMessage = ShowCredits ? $"Available Credits ({passesAvailable})" : string.Empty;
		UpcomingCreditItems = new ObservableRangeCollection<SubscriptionCreditHistoryItemViewModel>();
		AvailableCreditItems = new ObservableRangeCollection<SubscriptionCreditHistoryItemViewModel>();
		UsedCreditItems = new ObservableRangeCollection<SubscriptionCreditHistoryItemViewModel>();
		ExpiredCreditItems = new ObservableRangeCollection<SubscriptionCreditHistoryItemViewModel>();

		MakeThreadSafe(UpcomingCreditItems);
		MakeThreadSafe(AvailableCreditItems);
		MakeThreadSafe(UsedCreditItems);
		MakeThreadSafe(ExpiredCreditItems);
	}

	public override async Task Initialize()
	{
		// The base initialization runs before the main view model is resolved and the history is
		// loaded.
		await base.Initialize();

		SubscriptionsMainVM = ServiceHelper.GetService<SubscriptionsMainViewModel>();

		if (SubscriptionsMainVM != null)
		{
			RaisePropertyChanged("ShowUpgradeButton");
		}

		await LoadCreditHistory();
	}

	private async Task LoadCreditHistory()
	{
		try
		{
			IsBusy = true;

			// A missing account or customer gives 0, which skips the fetch. IsInitialized then
			// stays false, while finally still clears IsBusy.
			int customerId = Account.Instance?.Customer?.Id ?? 0;
			if (customerId > 0)
			{
				var result = await _subscriptionsClient.GetCreditsHistoryv2(customerId);

				// A null result or payload leaves every section exactly as it was.
				if (result?.Data != null)
				{
					CreditHistoryMessage = result.Data.CreditHistoryMessage;

					// A section is replaced only when the response carries items for it. A null or
					// empty list keeps the previous contents and flags.
					if (result.Data.SubscriptionCreditHistoryUpcoming != null && result.Data.SubscriptionCreditHistoryUpcoming.Count > 0)
					{
						UpcomingCreditItems.Clear();
						UpcomingCreditItems.AddRange(result.Data.SubscriptionCreditHistoryUpcoming.Select(x => new SubscriptionCreditHistoryItemViewModel(x)));
						RaisePropertyChanged(nameof(ShowUpcomingCredits));
						RaisePropertyChanged(nameof(UpcomingCreditsSectionHeader));
					}

					if (result.Data.SubscriptionCreditHistoryAvailable != null && result.Data.SubscriptionCreditHistoryAvailable.Count > 0)
					{
						// The whole mapped list is stored for paging, and only its first page is
						// shown. For example, 60 items display as 25.
						_availCreditList = result.Data.SubscriptionCreditHistoryAvailable.Select(x => new SubscriptionCreditHistoryItemViewModel(x)).ToList();
						AvailableCreditItems.Clear();
						AvailableCreditItems.AddRange(_availCreditList.Skip(0).Take(TAKE_COUNT));

						RaisePropertyChanged(nameof(ShowAvailableCredits));
						RaisePropertyChanged(nameof(ShowAvailLoadMore));
						RaisePropertyChanged(nameof(AvailableCreditsSectionHeader));
					}

					if (result.Data.SubscriptionCreditHistoryUsed != null && result.Data.SubscriptionCreditHistoryUsed.Count > 0)
					{
						_usedCreditList = result.Data.SubscriptionCreditHistoryUsed.Select(x => new SubscriptionCreditHistoryItemViewModel(x)).ToList();
						UsedCreditItems.Clear();
						UsedCreditItems.AddRange(_usedCreditList.Skip(0).Take(TAKE_COUNT));

						RaisePropertyChanged(nameof(ShowUsedCredits));
						RaisePropertyChanged(nameof(ShowUsedLoadMore));
						RaisePropertyChanged(nameof(UsedCreditsSectionHeader));
					}

					if (result.Data.SubscriptionCreditHistoryExpired != null && result.Data.SubscriptionCreditHistoryExpired.Count > 0)
					{
						_expiredCreditList = result.Data.SubscriptionCreditHistoryExpired.Select(x => new SubscriptionCreditHistoryItemViewModel(x)).ToList();
						ExpiredCreditItems.Clear();
						ExpiredCreditItems.AddRange(_expiredCreditList.Skip(0).Take(TAKE_COUNT));

						RaisePropertyChanged(nameof(ShowExpiredCredits));
						RaisePropertyChanged(nameof(ShowExpiredLoadMore));
						RaisePropertyChanged(nameof(ExpiredCreditsSectionHeader));
					}

					// This is raised after every successful payload, whichever sections changed.
					RaisePropertyChanged(nameof(ShowNoCreditsMessage));
					IsInitialized = true;
				}
			}
		}
		catch (Exception ex)
		{
			// The error is handed to HandleException with a title and is not rethrown, so callers
			// awaiting the load continue normally.
			HandleException(ex, "Error Loading Credit History");
		}
		finally
		{
			IsBusy = false;
		}
	}

	/// <summary>
	/// Reruns the full load. Sections with returned items are replaced, and their paging restarts
	/// at the first 25.
	/// </summary>
	public async Task RefreshCreditHistory()
	{
		await LoadCreditHistory();
	}


	[RelayCommand]
	private void LoadMoreAvailableCredits()
	{
        IsBusy = true;

		// The next page starts at the current display count. With 60 items and 50 shown,
		// Skip(50).Take(25) adds the last 10.
		if (_availCreditList.Count > AvailableCreditItems.Count)
		{
			var currCount = AvailableCreditItems.Count;

			AvailableCreditItems.AddRange(_availCreditList.Skip(currCount).Take(TAKE_COUNT));
		}

		// This is raised even when nothing was added, so the button state always matches the
		// counts.
		RaisePropertyChanged(nameof(ShowAvailLoadMore));

		IsBusy = false;
	}

	[RelayCommand]
	private void LoadMoreUsedCredits()
	{ 
		// Same paging as the available section. For example, 30 used with 25 shown adds the
		// remaining 5.
		if (_usedCreditList.Count > UsedCreditItems.Count)
		{
			var currCount = UsedCreditItems.Count;

			UsedCreditItems.AddRange(_usedCreditList.Skip(currCount).Take(TAKE_COUNT));
		}

		RaisePropertyChanged(nameof(ShowUsedLoadMore));
	}

	[RelayCommand]
	private void LoadMoreExpiredCredits()
	{
		// Same paging as the other sections. Once the display count reaches the list size, nothing
		// is added.
		if (_expiredCreditList.Count > ExpiredCreditItems.Count)
		{
			var currCount = ExpiredCreditItems.Count;

			ExpiredCreditItems.AddRange(_expiredCreditList.Skip(currCount).Take(TAKE_COUNT));
		}

		RaisePropertyChanged(nameof(ShowExpiredLoadMore));
	}
}

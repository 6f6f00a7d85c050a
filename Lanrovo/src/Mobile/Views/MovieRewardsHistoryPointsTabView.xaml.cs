using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieRewardsHistoryPointsTabView : TalvabexContentView<MovieRewardsHistoryPointsViewModel>
{
	/// <summary>
	/// The view model type comes from the TalvabexContentView type argument, matching the XAML
	/// x:TypeArguments.
	/// </summary>
	public MovieRewardsHistoryPointsTabView()
	{
		InitializeComponent();
	}
}

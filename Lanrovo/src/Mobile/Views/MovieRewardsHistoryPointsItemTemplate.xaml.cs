namespace Lanrovo.Mobile.Views;

/// <summary>
/// Row of the points history list, bound to a LoyaltyTransactionViewModel.
/// </summary>
public partial class MovieRewardsHistoryPointsItemTemplate : ViewCell
{
    public MovieRewardsHistoryPointsItemTemplate()
    {
        InitializeComponent();
    }
}

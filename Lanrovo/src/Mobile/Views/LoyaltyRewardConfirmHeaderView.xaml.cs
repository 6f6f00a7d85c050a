/*
 * Builds the view's XAML-defined layout on construction; no other behavior is added here.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;
#region ListingView
public partial class LoyaltyRewardConfirmHeaderView : TalvabexContentView
{
	public LoyaltyRewardConfirmHeaderView()
	{
		InitializeComponent();
    }
}
#endregion

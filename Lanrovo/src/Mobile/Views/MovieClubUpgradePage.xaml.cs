/*
 * Page whose generic base takes MovieClubUpgradeViewModel; its constructor only loads the XAML
 * layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieClubUpgradePage : TalvabexContentPage<MovieClubUpgradeViewModel>
{
	public MovieClubUpgradePage()
	{
		InitializeComponent();
	}
}

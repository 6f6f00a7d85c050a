/*
 * Watch list item view whose card frame spans most of the screen width.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class HomeWatchListItemView : TalvabexContentView<HomeWatchListItemViewModel>
{
	public HomeWatchListItemView()
	{
		InitializeComponent();
		// Takes 88% of the screen width, so 400 wide gives 352.
		ViewFrame.WidthRequest = App.Current.ScreenWidth * .88;
	}
}

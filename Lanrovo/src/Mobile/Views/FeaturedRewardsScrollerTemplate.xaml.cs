/*
 * Sets the carousel's height to a 16:9 box spanning the screen width, plus 20 extra.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class FeaturedRewardsScrollerTemplate : TalvabexContentView<FeaturedRewardsScrollerViewModel>
{
	public FeaturedRewardsScrollerTemplate()
	{
		InitializeComponent();
		var width = App.Current.ScreenWidth;

		var ratio = 16.0 / 9.0;

		var height = width / ratio;
		// For example, width 360 gives height 202.5, so 222.5 is requested.
		CarouselStack.HeightRequest = height + 20.0;
	}
}

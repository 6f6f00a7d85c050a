/*
 * Home page view for a promo ad model, with a widescreen carousel.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class HomePagePromoAdsView : TalvabexContentView<HomePromoAdViewModel>
{
    public HomePagePromoAdsView()
	{
		InitializeComponent();
        // Height is width divided by 16/9, so a 360-wide screen gives 202.5.
        CarouselStack.HeightRequest = App.Current.ScreenWidth / 1.7777777777777777 ;
    }
}

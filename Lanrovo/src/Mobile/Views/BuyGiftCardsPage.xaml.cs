using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Views;

public partial class BuyGiftCardsPage : TalvabexContentPage<BuyGiftCardsViewModel>
{
    public BuyGiftCardsPage()
    {
        InitializeComponent();
	}

    //WebView is placed to navigate to different pages of the gift buying flow
	private void OnWebViewNavigating(object sender, WebNavigatingEventArgs eventArgs)
	{
        // Every page of the flow hides the web view until its navigation finishes, so half-loaded
        // pages are never shown; it starts hidden in XAML too.
        ViewModel.ShowProgress();
		BuyGiftsWebView.IsVisible = false;
    }

    private void OnWebViewNavigated(object sender, WebNavigatedEventArgs eventArgs)
	{
      	// Progress is dismissed even on failure, but the web view stays hidden unless the load
      	// succeeded.
      	ViewModel.DismissProgress();
        //WebView shows WebView after navigationis complete
		if (eventArgs.Result == WebNavigationResult.Success)
			BuyGiftsWebView.IsVisible = true;
	}
        
   
}

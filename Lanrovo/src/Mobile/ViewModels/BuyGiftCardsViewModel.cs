using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The gift card offer page from the web, with a button that opens the gift card shop.
/// </summary>
public partial class BuyGiftCardsViewModel : TalvabexWebViewModel
{
    public BuyGiftCardsViewModel()
    {
        Title = "Gifts";
        InAppMessagePageName = "BuyGiftCards";
        AutoTrackTealiumPageView = true;
    }

    public string GiftCardsMobileViewURL => MobileApp.Instance.Settings.GiftCardsMobileViewURL;
    public string PurchaseButtonTitle => "Buy Gift Cards";

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.BuyGiftCards);
    }

    /// <summary>
    /// The shop opens in the browser; with no shop address nothing happens.
    /// </summary>
    [RelayCommand]
    async Task BuyGiftCard()
    {
        var url = MobileApp.Instance.Settings.GiftCardsPurchaseURL;
        if (string.IsNullOrEmpty(url))
        {
            ShowAlert("Gift Cards", "Gift cards can't be bought right now.", "OK");
            return;
        }
        await Browser.Default.OpenAsync(url, BrowserLaunchMode.External);
    }
}

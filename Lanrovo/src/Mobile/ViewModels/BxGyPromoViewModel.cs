using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// A buy-x-get-y offer shown with a theatre's showtimes: its promo code can be copied, and its
/// link opens the details.
/// </summary>
public partial class BxGyPromoViewModel : TalvabexViewModel
{
    public BxGyPromoViewModel(BxGyPromo promo)
    {
        Promo = promo;
    }

    public BxGyPromo Promo { get; }

    [RelayCommand]
    async Task CopyPromoCode()
    {
        if (!string.IsNullOrEmpty(Promo?.BxGyPromotionCode))
        {
            await Clipboard.Default.SetTextAsync(Promo.BxGyPromotionCode);
            ShowToast("Promo code copied");
        }
    }

    [RelayCommand]
    async Task ViewMoreDetails()
    {
        if (!string.IsNullOrEmpty(Promo?.CTAUrl))
        {
            await Navigate(Promo.CTAUrl);
        }
    }
}

/*
 * Builds the list of scannable cards: the member QR card comes first, followed by the customer's
 * coupon rewards fetched from the loyalty client. Scrolling is enabled only when there is more
 * than the member card, and the view starts at index 0. Closing either dismisses the modal or
 * closes the page, depending on how the screen was shown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Full-screen cards to scan at the theater: the member card first (scanning it earns points),
/// then the member's unused coupon rewards.
/// </summary>
public partial class LoyaltyScanViewModel : TalvabexViewModel, ICloseOnSignOut
{
    readonly ILoyaltyClient _loyaltyClient;

    [ObservableProperty] ObservableRangeCollection<TalvabexViewModel> _items = new();
    [ObservableProperty] int _scrollToIndex;
    [ObservableProperty] bool _allowScrolling;

    public LoyaltyScanViewModel(ILoyaltyClient loyaltyClient)
    {
        _loyaltyClient = loyaltyClient;
        Title = "Scan";
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        IsBusy = true;
        // The member card is added before the request, so a failed coupon call still leaves one
        // item.
        var items = new List<TalvabexViewModel> { new LoyaltyQRCodeViewModel() };
        try
        {
            var coupons = await _loyaltyClient.GetYourCouponRewardsMinified(Account.Instance.Customer.Id, MobileApp.Instance.Platform);
            // Each coupon becomes a card in RedeemedRewards mode. A null response adds nothing.
            items.AddRange((coupons?.Data ?? new()).Select(c => new LoyaltyCustomerRewardMiniViewModel(c, false, Framework.Enums.Loyalty.Mode.RedeemedRewards)));
        }
        catch (Exception ex)
        {
            // The member card still shows without the coupons.
            MobileApp.Instance.LogException(ex);
        }
        // Replaces the whole collection in one assignment rather than adding items one by one.
        Items = new ObservableRangeCollection<TalvabexViewModel>(items);
        // With only the member card, swiping is turned off.
        AllowScrolling = Items.Count > 1;
        ScrollToIndex = 0;
        IsBusy = false;
        IsInitialized = true;
    }

    [RelayCommand]
    async Task CloseModal()
    {
        if (InModalNavigation)
        {
            await DismissModal();
        }
        else
        {
            await Close();
        }
    }
}

/*
 * Handles taps on a gift card item by passing its bound card to the dashboard view model's show
 * command.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views;

public partial class YourGiftCardItemView : CustomElements.TalvabexContentView
{
    public YourGiftCardItemView()
    {
        InitializeComponent();
    }

    private void GiftCardTapped(object sender, EventArgs e)
    {
        // The direct cast throws if the binding context is not a GiftCard.
        GiftCard giftCard = (GiftCard)BindingContext;
        AccountDashboardViewModel viewModel = ServiceHelper.GetService<AccountDashboardViewModel>();
        // A missing view model or command makes the tap do nothing.
        viewModel?.ShowGiftCardCommand?.Execute(giftCard);
    }
}

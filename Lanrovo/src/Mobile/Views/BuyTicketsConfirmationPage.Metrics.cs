using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Mopups.Services;
using CheckoutRequest = Lanrovo.Web.Umbraco.Mobile.ApiModels.CheckoutRequest;
using PaymentMethodDto = Lanrovo.Web.Umbraco.Mobile.ApiModels.PaymentMethodDto;

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
    /// <summary>
    /// Confirmation page whose view model type, BuyTicketsConfirmationViewModel, is fixed by the
    /// generic TalvabexContentPage base.
    /// </summary>
    public BuyTicketsConfirmationPage(IMetrics metrics)
    {
        // Builds the elements declared in the XAML; any access to named elements must come after
        // this call.
        InitializeComponent();
    }
    
    internal void UpdateFooterStatus(bool hasErrors)
    {
    }

    
}

using System.Threading.Tasks;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
    /// <summary>
    /// Runs each time the page appears, so the analytics event can be sent again on every return to
    /// this screen.
    /// </summary>
    protected override async Task OnAppearingAsync()
    {
        var analyticsManager = AppDI.CreateInstance<IAnalyticsManager>();

        // Only ticket purchases count as confirmed sales; every other purchase type is logged as a
        // confirmed event.
        if (ViewModel.PurchaseType == PurchaseType.TicketPurchase)
        {
            analyticsManager.TrackConfirmedSale(GetEventProperties());
        }
        else
        {
            analyticsManager.TrackConfirmedEvents(GetEventProperties());
        }
    }
}

using System.Threading.Tasks;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
    private bool _analyticsTracked;

    /// <summary>
    /// Runs each time the page appears; the analytics event is sent only the first time this screen
    /// appears.
    /// </summary>
    protected override async Task OnAppearingAsync()
    {
        if (_analyticsTracked)
        {
            return;
        }
        _analyticsTracked = true;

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

/*
 * Inspects each successfully loaded web page URL and, when the URL helper recognises a refund
 * confirmation or cancellation address, runs the matching view model command.
 */
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.ViewModels;

using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public class RefundTicketsPage : TalvabexWebViewPage<RefundTicketsViewModel>
{
    public RefundTicketsPage()
    {
    }

    protected override void OnWebViewNavigated(object? sender, WebNavigatedEventArgs e)
    {
        base.OnWebViewNavigated(sender, e);
        
        // Failed loads are skipped, so commands fire only for pages that actually loaded.
        if (e.Result == WebNavigationResult.Success)
        {
            ProcessUrl(e.Url);
        }
    }

    private void ProcessUrl(string url)
    {
        if (BuyTicketsUrlHelper.IsRefundConfirmationUrl(url))
        {
            // The confirmation command receives the URL; cancellation needs no argument.
            ViewModel.ShowConfirmationCommand.Execute(url);
        }
        else if (BuyTicketsUrlHelper.IsRefundCancelledUrl(url))
        {
            ViewModel.CancelConfirmationCommand.Execute(null);
        }
    }
}

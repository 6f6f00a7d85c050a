/*
 * Reacts to web view navigations on the payment-editing page: a completion URL is cancelled and
 * runs the completion command, and a stopped URL closes the page.
 */
using Lanrovo.Mobile.ViewModels;

using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public class EditDefaultPaymentWebPage : TalvabexWebViewPage<EditDefaultPaymentWebViewModel>
    {
        protected override void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            base.OnWebViewNavigating(sender, e);

            if (ViewModel.IsEditDefaultPaymentCompleteUrl(e.Url))
            {
                WebViewControl.CancelWebViewNavigation(e);
                ViewModel.EditPaymentMethodCompleteCommand.Execute(null);
            }
            else if (ViewModel.IsEditDefaultPaymentStoppedUrl(e.Url))
            {
                // This navigation is not cancelled before the page closes, unlike the completion
                // case.
                ViewModel.Close();
            }
        }
    }
}

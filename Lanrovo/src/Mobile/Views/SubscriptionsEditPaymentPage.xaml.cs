/*
 * Hosts the payment-method edit flow in a web view and turns its completion or stop URLs into
 * view-model actions. Each finished navigation records its URL, and the back button uses that URL
 * to choose between leaving the page and stepping back in web history.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public class SubscriptionsEditPaymentPage : TalvabexWebViewPage<SubscriptionsEditPaymentViewModel>
{
    public string LastUrlLoaded { get; set; } = "";

    public SubscriptionsEditPaymentPage()
    {
    }

    protected override void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
    {
        base.OnWebViewNavigating(sender, e);

        if (ViewModel.IsEditSubscriptionPaymentCompleteUrl(e.Url))
        {
            WebViewControl.CancelWebViewNavigation(e);
            ViewModel.EditPaymentMethodCompleteCommand.Execute(null);
        }
        else if (ViewModel.IsEditSubscriptionPaymentStoppedUrl(e.Url))
        {
            // Navigation to the stop URL is not cancelled; the page is simply closed through the
            // view model.
            ViewModel.Close();
        }
    }


    protected override void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
    {
        base.OnWebViewNavigated(sender, e);
        LastUrlLoaded = e.Url;
    }

    protected override bool OnBackButtonPressed()
    {
        // When the last loaded URL contains "mobileshoppingcart", web history is ignored and the
        // page's default back handling runs.
        if (LastUrlLoaded.Contains("mobileshoppingcart"))
        {
            return base.OnBackButtonPressed();
        }
        else
        {
            //On device there is no back button in webview... manage back btn in nav bar
            if (WebViewControl.WebView.CanNavigateBack)
            {
                WebViewControl.WebView.GoBack();
                // Returning true marks the back press as handled, so the page stays open.
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }
    }
}

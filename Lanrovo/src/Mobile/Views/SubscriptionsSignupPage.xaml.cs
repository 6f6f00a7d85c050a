/*
 * Hosts the sign-up flow in a web view. It diverts the site's sign-in link to the app's login
 * command and passes the completion URL to the view model once that page has loaded. The last
 * loaded URL drives back-button handling.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public class SubscriptionsSignupPage : TalvabexWebViewPage<SubscriptionsSignupViewModel>
{
    public string LastUrlLoaded { get; set; } = "";

    public SubscriptionsSignupPage()
    {
    }

    protected override void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
    {
        base.OnWebViewNavigating(sender, e);

        if (ViewModel.IsSignInUrl(e.Url))
        {
            // Cancel navigation to show app's global login modal
            WebViewControl.CancelWebViewNavigation(e);
            ViewModel.ShowLoginCommand.Execute(null);
        }
    }

    protected override void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
    {
        base.OnWebViewNavigated(sender, e);
        LastUrlLoaded = e.Url;
        // Completion is checked after navigation rather than before, so the completion page is
        // never cancelled and its URL reaches the confirmation command.
        if (ViewModel.IsSignUpCompleteUrl(e.Url))
        {
            ViewModel.ShowConfirmationCommand.Execute(e.Url);
            return;
        }
    }

    protected override bool OnBackButtonPressed()
    {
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
                // Back presses walk the web history first, and the page itself is only popped once
                // no earlier web page remains.
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }
    }
}

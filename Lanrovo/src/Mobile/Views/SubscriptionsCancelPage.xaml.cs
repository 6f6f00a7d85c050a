using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Hosts the cancel, change and pause web flows and maps their completion or stop pages to view
/// model commands.
/// </summary>
public class SubscriptionsCancelPage : TalvabexWebViewPage<SubscriptionsCancelViewModel>
{
    public string LastUrlLoaded { get; set; } = "";
    /// <summary>
    /// Set once the cancel completion has been handled, so later fires for the same URL are
    /// ignored.
    /// </summary>
    private bool _cancelProcessed;

    public SubscriptionsCancelPage()
    {
        _cancelProcessed = false;
    }

    protected override void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
    {
        base.OnWebViewNavigating(sender, e);
        // Recorded before the checks below so the back button sees the target even when navigation
        // is cancelled.
        LastUrlLoaded = e.Url;
        if (ViewModel.IsCancelSubscriptionCompleteUrl(e.Url))
        {
            // Completion pages are never loaded; the app takes over from here.
            WebViewControl.CancelWebViewNavigation(e);
            // Guard against duplicate fires
            if (!_cancelProcessed)
            {
                _cancelProcessed = true;
                ViewModel.CancelMembershipCompleteCommand.Execute(null);
            }
        }
        // Change membership webpage will redirect after one post.  Therefore it treated similar to Cancelation
        else if (ViewModel.IsChangeSubscriptionCompleteUrl(e.Url))
        {
            // Hidden first so the completion page never flashes while the command runs.
            WebViewControl.IsVisible = false;
            WebViewControl.CancelWebViewNavigation(e);
            // Unlike cancel, this has no guard, so each fire runs the command again.
            ViewModel.ChangeMembershipCompleteCommand.Execute(null);
        }
        else if (ViewModel.IsPauseSubscriptionCompleteUrl(e.Url))
        {
            WebViewControl.CancelWebViewNavigation(e);
            ViewModel.PauseSubscriptionCompleteCommand.Execute(null);

        }
        else if (ViewModel.IsCancelSubscriptionStoppedUrl(e.Url))
        {
            //Sometimes if the subscription has been cancelled they will be shown a message along with page 3. 
            //clicking the back button in webview will return them to page 3
            //If this occurs the users will be in a dead end and not able to exit the webview. This is a fix for the dead end.
            if (WebViewControl.WebView.CanNavigateBack)
            {
                WebViewControl.CancelWebViewNavigation(e);
                WebViewControl.WebView.GoBack();
            }
            else
            {
                ViewModel.Close();
            }
        }
    }

    /// <summary>
    /// Overwrites the URL from Navigating with the one that actually loaded.
    /// </summary>
    protected override void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
    {
        base.OnWebViewNavigated(sender, e);
        LastUrlLoaded = e.Url;
    }

    protected override bool OnBackButtonPressed()
    {
        // On the shopping cart URL the page always closes, even when the web view has history.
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
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }
    }

}

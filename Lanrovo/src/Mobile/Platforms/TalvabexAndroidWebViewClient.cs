using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;

namespace Lanrovo.Mobile.Platforms;

public class TalvabexAndroidWebViewClient : WebViewClient
{
    TalvabexAndroidWebViewHandler _talvabexAndroidWebViewHandler;
    /// <summary>
    /// Defines invokeMobileAppAction in the page, forwarding its data to jsBridge; injected on
    /// every page start.
    /// </summary>
    private const string JavascriptFunction = "javascript: function invokeMobileAppAction(data){jsBridge.invokeAction(data);}";
    public TalvabexAndroidWebViewClient(WebViewHandler webViewHandler)
    {
        _talvabexAndroidWebViewHandler = webViewHandler as TalvabexAndroidWebViewHandler;
    }

    /// <summary>
    /// Back/forward state is refreshed before Navigating is raised; exceptions are logged, never
    /// thrown back into the WebView callback.
    /// </summary>
    public override void OnPageStarted(global::Android.Webkit.WebView view, string url, Bitmap favicon)
    {
        try
        {
            _talvabexAndroidWebViewHandler?.UpdateCanGoBackOrForward();
            base.OnPageStarted(view, url, favicon);
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            _talvabexAndroidWebViewHandler?.TalvabexWebView?.InvokeOnNavigating(this, args);
            view.EvaluateJavascript(JavascriptFunction, null);
        }
        catch (Exception e)
        {
            MobileApp.Instance?.LogException(e);
        }
    }

    /// <summary>
    /// Navigated is raised as Success only when both views exist; base runs even if that throws.
    /// </summary>
    public override async void OnPageFinished(global::Android.Webkit.WebView view, string url)
    {
        try
        {
            _talvabexAndroidWebViewHandler?.UpdateCanGoBackOrForward();

            if (_talvabexAndroidWebViewHandler?.TalvabexWebView is not null && view is not null)
            {
                var args = new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success);
                _talvabexAndroidWebViewHandler?.TalvabexWebView?.InvokeOnNavigated(this, args);
            }
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);
        }

        base.OnPageFinished(view, url);
    }

    public override void OnReceivedError(global::Android.Webkit.WebView view, ClientError errorCode, string description, string failingUrl)
    {
        //This method is deprecated as of API level 23.This method was deprecated for that reason. Use onReceivedError(WebView, WebResourceRequest, WebResourceError) instead.
        if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.O)
        {
            return;
        }

        string requestBaseUrl;
        try
        {
            using (var url = new Java.Net.URL(failingUrl))
            {
                if (url is null)
                {
                    base.OnReceivedError(view, errorCode, description, failingUrl);
                    return;
                }
                // The base URL keeps only scheme and host, dropping port, path and query.
                requestBaseUrl = $"{url.Protocol}://{url.Host}";
            }
        }
        catch (Exception e)
        {
            // A failing URL that cannot be parsed is logged and neither forwarded nor raised.
            MobileApp.Instance.LogException(e);
            return;
        }

        if (ShouldIgnoreFailedRequest(requestBaseUrl, failingUrl))
        {
            return;
        }

        if ((int)errorCode == -8) // Occurs when the process hosting the listener is busy and did not respond in time.
        {
            // This code gets the default handling only; the app's error event is not raised.
            base.OnReceivedError(view, errorCode, description, failingUrl);
            return;
        }

        // Every other error on an app base URL reaches the web view's error event with the
        // platform name.
        _talvabexAndroidWebViewHandler?.TalvabexWebView.InvokeWebViewError(this, new TalvabexWebViewErrorEventArgs((int)errorCode, description, failingUrl, MobileApp.Instance.Platform.ToString()));
    }

    public override void OnReceivedError(global::Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
    {
        if (ShouldIgnoreFailedRequest(request))
        {
            return;
        }

        if ((int)error.ErrorCode == -8) // Occurs when the process hosting the listener is busy and did not respond in time.
        {
            base.OnReceivedError(view, request, error);
            return;
        }

        _talvabexAndroidWebViewHandler?.TalvabexWebView.InvokeWebViewError(this, new TalvabexWebViewErrorEventArgs((int)error.ErrorCode, error.Description, request.Url.ToString(), MobileApp.Instance.Platform.ToString()));
    }

    public bool ShouldIgnoreFailedRequest(IWebResourceRequest request)
    {
        // Built the same way as the older overload, so both apply one rule.
        string requestBaseUrl = $"{request.Url.Scheme}://{request.Url.Host}";
        string requestFullUrl = request.Url.ToString();
        return ShouldIgnoreFailedRequest(requestBaseUrl, requestFullUrl);
    }

    /// <summary>
    /// Returns true for any base URL that AllAppBaseUrls does not match; for app URLs, true only
    /// when the full URL contains an ignorable path, ignoring case.
    /// </summary>
    public bool ShouldIgnoreFailedRequest(string requestBaseUrl, string requestFullUrl)
    {
        // Compare the failing request with the old base url to see if we need to ignore it.
        //If not, just ignore the error as this was not a main app request
        bool shouldIgnore = false;
        if (MobileApp.Instance.AllAppBaseUrls.AnyStartsWith(requestBaseUrl))
        {
            shouldIgnore = MobileApp.Instance.Settings.WebViewIgnorablePaths.Any(ignorablePath => requestFullUrl.Contains(ignorablePath, StringComparison.OrdinalIgnoreCase));
        }
        else
        {
            // Request is for another base url for a service or something so we should just ignore it
            shouldIgnore = true;
        }

        return shouldIgnore;
    }
}

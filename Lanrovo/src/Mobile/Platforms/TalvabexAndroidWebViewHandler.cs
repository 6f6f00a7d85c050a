using System;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services.Teal;

using Microsoft.Maui;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

using WebView = Microsoft.Maui.Controls.WebView;

namespace Lanrovo.Mobile.Platforms;

public class TalvabexAndroidWebViewHandler : WebViewHandler
{
    private static Android.Webkit.WebView _webView;
    private WebViewClient _webViewClient;
    public TalvabexWebView TalvabexWebView;

    private JSBridge jsBridgeHandler;

    protected override Android.Webkit.WebView CreatePlatformView()
    {
#if ANDROID
        _webView = new Android.Webkit.WebView(Context);
#else
        _webView = new Android.Webkit.WebView(MainActivity.Instance);
#endif
        _webView.Settings.JavaScriptEnabled = true;
        _webView.Settings.CacheMode = CacheModes.NoCache;
        _webView.Settings.UseWideViewPort = true;
        _webView.Settings.MinimumFontSize = 1;
        _webView.Settings.MinimumLogicalFontSize = 1;
        _webView.Settings.AllowContentAccess = true;

        if (VirtualView is TalvabexWebView webView) TalvabexWebView = webView;

        jsBridgeHandler = new JSBridge(this);
        _webView.AddJavascriptInterface(jsBridgeHandler, "jsBridge");
        return _webView;
    }

#if ANDROID
    protected override void ConnectHandler(Android.Webkit.WebView platformView)
#else
    protected override void ConnectHandler(object platformView)
#endif
    {

        if (VirtualView is TalvabexWebView webView) webView.RequestEvaluateJavaScript += VirtualView_RequestEvaluateJavaScript;
        LoadContent();

        base.ConnectHandler(PlatformView);
    }

#if ANDROID
    protected override void DisconnectHandler(Android.Webkit.WebView platformView)
#else
    protected override void DisconnectHandler(object platformView)
#endif
    {
        if (VirtualView is TalvabexWebView webView) webView.RequestEvaluateJavaScript -= VirtualView_RequestEvaluateJavaScript;

        jsBridgeHandler?.Dispose();
        jsBridgeHandler = null;

        base.DisconnectHandler(platformView);
    }

    protected void LoadContent()
    {
        try
        {
            if (VirtualView is TalvabexWebView talvabexWebView)
            {
                if (talvabexWebView.Source is UrlWebViewSource urlWebViewSource)
                {
                    if (MobileApp.Instance?.Settings?.EnableValidCookiesCheck != null && MobileApp.Instance.Settings.EnableValidCookiesCheck)
                    {
                        if (!CheckValidCookies(urlWebViewSource.Url))
                        {
                            DeleteAllCookies();
                        }
                    } else
                    {
                        DeleteAllCookies();
                    }

                    string finalUrl = urlWebViewSource.Url.AppendTrackingQueryString(talvabexWebView?.IsTrackingAllowed ?? false);
                    if (!Account.Instance.IsLoggedIn)
                    {
                        if (TealiumConfiguration.DefaultInstance == null)
                            TealiumConfiguration.Init();

                        finalUrl = finalUrl.AppendOptimizelyIdString(TealiumConfiguration.DefaultInstance.GetVisitorId());
                    }
                    else
                    {
                        finalUrl = finalUrl.AppendOptimizelyIdString(Account.Instance.Customer.Id.ToString().FormatOptimzelyUserId());
                    }



#if ANDROID
                    PlatformView.LoadUrl(finalUrl, talvabexWebView.Headers);
                    PlatformView.LayoutParameters = new ViewGroup.LayoutParams(PlatformView.Width, PlatformView.Height);
#endif

                } else if (talvabexWebView.Source is HtmlWebViewSource htmlWebViewSource)
                {
#if ANDROID
                    PlatformView.LoadDataWithBaseURL(null, htmlWebViewSource.Html, "text/html", "UTF-8", null);
#endif
                }
            }
        } catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    public void UpdateCanGoBackOrForward()
    {
        if (PlatformView != null)
        {
#if ANDROID
            TalvabexWebView.CanNavigateBack = PlatformView.CanGoBack();
            TalvabexWebView.CanNavigateForward = PlatformView.CanGoForward();
#endif
        }
    }

    private bool CheckValidCookies(string url)
    {
        try
        {
            if (Account.Instance.IsLoggedIn)
            {
                var cookieName = "cnksessionid";

                var cookieManager = CookieManager.Instance;
                if (cookieManager != null)
                {
                    cookieManager.SetAcceptCookie(true);
                }

                var cookieValue = Account.Instance.Customer.Id.ToString();
                var result = GetCookieValue(url, cookieName);

                if (result == null)
                {
                    if (cookieManager != null)
                    {
                        cookieManager.SetCookie(url, cookieName + "=" + cookieValue);
                    }

                    return true;
                }

                return result == cookieValue;
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }

        return false;
    }

    private void DeleteAllCookies()
    {
        try
        {
            CookieManager.Instance?.RemoveAllCookies(null);
        } catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    public string GetCookieValue(string url, string cookieName)
    {
        string cookieValue = null;
        string cookies = CookieManager.Instance?.GetCookie(url);

        if (cookies != null)
        {
            string[] cookieList = cookies.Split(";");
            foreach (string cookie in cookieList)
            {
                if (cookie.Contains(cookieName))
                {
                    cookieValue = cookie.Split("=")[1];
                    break;
                }
            }
        }
        return cookieValue;
    }

    private void VirtualView_RequestEvaluateJavaScript(object sender, EvaluateJavaScriptAsyncRequest e)
    {
#if ANDROID
        PlatformView.EvaluateJavascript(e.Script, null);
#endif
    }


}

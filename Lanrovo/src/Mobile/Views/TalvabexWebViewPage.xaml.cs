/*
 * Hosts a web page that reports navigations to listeners, sends back taps through the web history
 * before leaving, and carries Google Pay requests between page scripts and a native service. The
 * constructor loads the layout, then wires handlers on the web view control and the Google Pay
 * service. Stop unhooks those same handlers and clears the back action, so it belongs at the end
 * of the page's use. Script messages arrive as JSON, and a Google Pay InitPaymentRequest starts a
 * payment selection. When the service reports completion, the amount and a Base64 token are
 * returned by calling authorizePayment in the page.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services.GooglePay;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Views;

public partial class TalvabexWebViewPage : TalvabexContentPage<TalvabexWebViewModel>
{
    /// <summary>
    /// Resolved through ServiceHelper in SetupWebView and may stay null, so each use checks it
    /// first.
    /// </summary>
    private IGooglePay _googlePayService;

    /// <summary>
    /// Lets us access the underlying control from the
    /// outside if necessary.
    /// </summary>
    public WebViewControlView WebViewControl => this.webViewControl;

    /// <summary>
    /// Raised after each navigation with whether web history can go back, the selected theme and
    /// the handler for the iOS left back button.
    /// </summary>
    public event EventHandler<TalvabexWebNavigatedEventArgs> OnTalvabexWebViewViewNavigated;

    /// <summary>
    /// When true (the default) the back button walks the web history before it closes the page.
    /// </summary>
    public bool EnableBackButtonOverride { get; set; } = true;

    /// <summary>
    /// What a back tap in the navigation bar does instead of popping the page.
    /// </summary>
    public Action CustomBackButtonAction { get; set; }

    /// <summary>
    /// Initializer of control
    /// </summary>
    public TalvabexWebViewPage()
    {
        // Must run before SetupWebView, which reads webViewControl as created by the layout.
        InitializeComponent();
        this.SetupWebView();
    }

    /// <summary>
    /// Initial setup and configuration of the WebView
    /// </summary>
    private void SetupWebView()
    {
        //Required always for Android
        webViewControl.WebView.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>().SetMixedContentMode(MixedContentHandling.CompatibilityMode);

        webViewControl.OnWebViewControlNavigating += this.OnWebViewNavigating;
        webViewControl.OnWebViewControlNavigated += this.OnWebViewNavigated;
        webViewControl.WebView.JavaScriptAction += this.OnJavaScriptAction;

        _googlePayService = ServiceHelper.GetService<IGooglePay>();
        if (_googlePayService != null)
        {
            _googlePayService.GooglePaySelectionComplete += this.GooglePaySelectionComplete;
        }

        // Read inside the constructor, so only the default value true counts here; an object
        // initializer setting it to false runs later and does not remove this assignment.
        if (this.EnableBackButtonOverride)
        {
            this.CustomBackButtonAction = this.OnCustomBackButtonTapped;
        }
    }

    /// <summary>
    /// Additional code to stop things when Stop called on the page
    /// </summary>
    public override void Stop()
    {
        // Removes exactly the handlers added in SetupWebView, so the control and the Google Pay
        // service stop holding this page through them.
        base.Stop();
        if (webViewControl != null)
        {
            webViewControl.OnWebViewControlNavigating -= this.OnWebViewNavigating;
            webViewControl.OnWebViewControlNavigated -= this.OnWebViewNavigated;
            if (webViewControl.WebView != null)
            {
                webViewControl.WebView.JavaScriptAction -= this.OnJavaScriptAction;
            }
        }

        if (_googlePayService != null)
        {
            _googlePayService.GooglePaySelectionComplete -= GooglePaySelectionComplete;
        }

        this.CustomBackButtonAction = null;
    }

    /// <summary>
    /// OnPropertyChanged event handler
    /// </summary>
    /// <param name="propertyName"></param>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // Tracking permission comes from the view model, so it is applied again whenever a new
        // binding context arrives.
        if (propertyName == nameof(BindingContext))
        {
            this.SetTrackingPermission();
        }
    }
    #region Event handlers and helpers

    protected virtual void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
    {
    }

    protected virtual void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
    {
        // CanNavigateBack is read at navigation time, letting listeners show or hide their back
        // control to match the web history.
        this.OnTalvabexWebViewViewNavigated?.Invoke(sender, new TalvabexWebNavigatedEventArgs(webViewControl.WebView.CanNavigateBack, App.Current.SelectedTheme, this.OnIOSLeftBackButtonTapped));
    }

    protected virtual void OnIOSLeftBackButtonTapped(object sender, EventArgs e)
    {
        this.OnCustomBackButtonTapped();
    }

    /// <summary>
    /// Returning true marks the hardware back press as handled, so the default pop never runs;
    /// OnCustomBackButtonTapped chooses between web history and leaving.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        this.OnCustomBackButtonTapped();
        return true;
    }


    protected virtual void RetryTapped(object sender, EventArgs e)
    {
        // Clearing the source first makes the next assignment a change even when the URL is
        // unchanged, so the page reloads.
        WebViewControl.WebView.Source = null;
        WebViewControl.WebView.Source = new UrlWebViewSource { Url = this.ViewModel.WebViewUrl };

        this.ViewModel.PageLoadErrored = false;
    }

    /// <summary>
    /// If WebView can navigate back then do that otherwise call
    /// the Close command on the VM.
    /// </summary>
    private async void OnCustomBackButtonTapped()
    {
        // Web history wins; only without it does the page leave, dismissing when shown modally and
        // closing otherwise.
        if (!this.WebViewGoBack())
        {
            if (this.ViewModel.InModalNavigation)
            {
                await this.ViewModel.DismissModal();
            }
            else
            {
                await this.ViewModel.Close();
            }
        }
    }
    #endregion

    private void SetTrackingPermission()
    {
        // Returns quietly while any piece is missing; the next BindingContext change tries again.
        if (WebViewControl == null || webViewControl.WebView == null || ViewModel == null)
        {
            return;
        }

        webViewControl.WebView.IsTrackingAllowed = ViewModel.IsTrackingAllowed;
    }

    public bool WebViewGoBack()
    {
        // Returns true only when a back step was actually taken, which callers use to decide
        // whether to leave the page.
        if (webViewControl.WebView.CanNavigateBack)
        {
            webViewControl.WebView.GoBack();
            return true;
        }

        return false;
    }

    private void OnJavaScriptAction(object sender, JavaScriptActionEventArgs e)
    {
        try
        {
            var message = e.Payload;
            if(string.IsNullOrEmpty(message))
            {
                return;
            }

            // Parsed first as the base shape to read only Action, then parsed again as the full
            // payment request once the action is known.
            var request = JsonConvert.DeserializeObject<BaseJavaScriptRequest>(message);

            if(request == null)
            {
                return;
            }

            if(request.Action.Equals("InitPaymentRequest", StringComparison.OrdinalIgnoreCase))
            {
                var paymentRequest = JsonConvert.DeserializeObject<JavaScriptPaymentRequest>(message);

                // A null Action, PaymentMethod or Amount throws NullReferenceException here, and
                // bad JSON throws in parsing; the catch below logs both.
                if (paymentRequest != null && paymentRequest.PaymentMethod.Equals("Google Pay", StringComparison.OrdinalIgnoreCase))
                {
                    // Example: {"action":"InitPaymentRequest","paymentMethod":"google
                    // pay","amount":{"value":12.50,"currency":"USD"}} starts a selection for 12.50
                    // USD, since names and both checks match without regard to case.
                    _googlePayService?.SelectGooglePayment(paymentRequest.Amount.Value, paymentRequest.Amount.Currency);
                }
            }
        }
        catch(Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    private void GooglePaySelectionComplete(object sender, GooglePaymentInfo googlePaymentInfo)
    {
        // A null payment info sends nothing back to the page.
        if (googlePaymentInfo != null)
        {
            //Send payload back through javascript bridge..
            this.webViewControl.WebView.EvaluateJavaScriptAsync(new EvaluateJavaScriptAsyncRequest($"authorizePayment({googlePaymentInfo.Amount}, '{googlePaymentInfo.Token.Base64Encode()}')"));
        }
    }
}

/// <summary>
/// Smallest JSON shape read from every script message to learn which action it asks for.
/// </summary>
public class BaseJavaScriptRequest
{
    public string Action { get; set; }
}

/// <summary>
/// Full payload of an InitPaymentRequest; PaymentMethod and Amount decide whether Google Pay runs
/// and for how much.
/// </summary>
public class JavaScriptPaymentRequest : BaseJavaScriptRequest
{
    public string PaymentMethod { get; set; }
    public JavaScriptPaymentAmount Amount { get; set; }
    public string CountryCode { get; set; }
}

/// <summary>
/// Value and Currency are passed unchanged to SelectGooglePayment.
/// </summary>
public class JavaScriptPaymentAmount
{
    public decimal Value { get; set; }
    public string Currency { get; set; }
}

/*
 * Wraps the markup-defined PurchaseWebView with bindable URL, header and error-command properties,
 * shows a spinner while a page loads, and relays the web view's navigation events to subscribers.
 * OnTalvabexWebViewNavigating turns the spinner on and raises OnWebViewControlNavigating, and a
 * subscriber may pass the same args to CancelWebViewNavigation to stop the load. On Android that
 * call also sets a flag, and the next OnTalvabexWebViewNavigated clears it and steps back one page
 * when history allows.
 */
using System;
using Microsoft.Maui.Controls.Xaml;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Maui.Controls;

using Lanrovo.Framework.Enums.Mobile;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;

using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Views
{
    public partial class WebViewControlView : TalvabexContentView
    {
        public event EventHandler<WebNavigatingEventArgs> OnWebViewControlNavigating;
        public event EventHandler<WebNavigatedEventArgs> OnWebViewControlNavigated;

        /// <summary>
        /// Set only on Android by CancelWebViewNavigation and cleared by the next navigated event,
        /// so each cancellation leads to at most one GoBack.
        /// </summary>
        private bool _androidCancelWasRequested;

        public static readonly BindableProperty WebViewUrlProperty = BindableProperty.Create(nameof(WebViewUrl), typeof(string), typeof(WebViewControlView), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty WebViewHttpHeadersProperty = BindableProperty.Create(nameof(WebViewHttpHeaders), typeof(IDictionary<string, string>),
            typeof(WebViewControlView), new Dictionary<string, string>(), BindingMode.TwoWay);

        public static readonly BindableProperty OnWebViewErrorCommandProperty = BindableProperty.Create("OnWebViewErrorCommand", typeof(ICommand), typeof(WebViewControlView), default(ICommand), BindingMode.TwoWay);

        public string WebViewUrl
        {
            get => GetValue(WebViewUrlProperty) as string;
            set => SetValue(WebViewUrlProperty, value);
        }

        public IDictionary<string, string> WebViewHttpHeaders
        {
            get => GetValue(WebViewHttpHeadersProperty) as IDictionary<string, string>;
            set => SetValue(WebViewHttpHeadersProperty, value);
        }

        public ICommand OnWebViewErrorCommand
        {
            get => GetValue(OnWebViewErrorCommandProperty) as ICommand;
            set => SetValue(OnWebViewErrorCommandProperty, value);
        }

        /// <summary>
        /// Exposes the web view declared in the markup so callers can reach its history and
        /// navigation methods.
        /// </summary>
        public TalvabexWebView WebView => PurchaseWebView;

        public WebViewControlView()
        {
            InitializeComponent();
        }

        public virtual void OnTalvabexWebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            // The spinner is shown before subscribers run, so a subscriber that cancels can hide
            // it again through CancelWebViewNavigation.
            ToggleActivityIndicator(showActivityIndicator: true);
            OnWebViewControlNavigating?.Invoke(sender, e);
        }

        public virtual void OnTalvabexWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            ToggleActivityIndicator(showActivityIndicator: false);
            OnWebViewControlNavigated?.Invoke(sender, e);

            // The flag is checked only after subscribers are notified, and the platform test
            // repeats the one made when the flag was set.
            if (_androidCancelWasRequested && MobileApp.Instance.Platform == Platform.Android)
            {
                _androidCancelWasRequested = false;

                // With no history the flag is still cleared and the view stays on the current
                // page.
                if (WebView.CanNavigateBack)
                {
                    WebView.GoBack();
                }
            }
        }

        protected virtual void ToggleActivityIndicator(bool showActivityIndicator)
        {
            webViewActivityIndicator.IsRunning = showActivityIndicator;
            webViewActivityIndicator.IsVisible = showActivityIndicator;
        }

        public void CancelWebViewNavigation(WebNavigatingEventArgs e)
        {
            // Hides the spinner that OnTalvabexWebViewNavigating just showed.
            ToggleActivityIndicator(showActivityIndicator: false);

            if(MobileApp.Instance.Platform == Platform.Android)
            {
                _androidCancelWasRequested = true;
            }
            // Setting Cancel on the args from the navigating handler is what stops the load, while
            // the flag above is read later by OnTalvabexWebViewNavigated.
            e.Cancel = true;
        }
    }
}

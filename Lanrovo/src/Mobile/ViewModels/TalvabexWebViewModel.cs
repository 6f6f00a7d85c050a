using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Base for view models that host an in-app web page; tracks load failure and recognises
    /// completion and stop addresses.
    /// </summary>
    public class TalvabexWebViewModel : TalvabexViewModel
    {
        private bool _pageLoadErrored;

        public virtual string WebViewUrl { get; set; } = "";

        public TalvabexWebViewModel()
        {
            // The error command is created before tracking permission is set, so it exists even if
            // that call throws.
            OnWebViewErrorCommand = SetupCommand<TalvabexWebViewErrorEventArgs>(WebViewErrorHandler);
            SetTrackingPermission();
        }

        /// <summary>
        /// Indicates if the web page could not be loaded
        /// </summary>
        public bool PageLoadErrored
        {
            // The setter always raises a change notification, even when the value is unchanged.
            get { return _pageLoadErrored; }
            set
            {
                _pageLoadErrored = value;
                RaisePropertyChanged(nameof(PageLoadErrored));
            }
        }


        bool _isTrackingAllowed;

        /// <summary>
        /// The member's tracking consent; the web view adds the tracking query string only when
        /// it is allowed.
        /// </summary>
        public bool IsTrackingAllowed
        {
            get => _isTrackingAllowed;
            set
            {
                _isTrackingAllowed = value;
                RaisePropertyChanged(nameof(IsTrackingAllowed));
            }
        }

        /// <summary>
        /// Cleared by pages that must never pass the consent on.
        /// </summary>
        protected bool ShouldSetTrackingPermission { get; set; } = true;

        /// <summary>
        /// Reads the consent from the privacy manager; until it answers, tracking stays off.
        /// </summary>
        protected async void SetTrackingPermission()
        {
            try
            {
                var dataPrivacyMgr = ServiceHelper.GetService<Services.IDataPrivacyMgr>();
                var allowed = dataPrivacyMgr != null && await dataPrivacyMgr.IsTrackingAllowed(true);
                IsTrackingAllowed = allowed && ShouldSetTrackingPermission;
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        /// <summary>
        /// The signed headers of the customer client (with the member's auth token) for a request
        /// to the url.
        /// </summary>
        protected IDictionary<string, string> GenerateSecurityHeaders(ServiceMethod method, string url)
            => (ServiceHelper.GetService<ICustomerClient>() as HttpServiceClient)
                ?.GenerateSecurityHeaders(method.ToString(), "json", url ?? string.Empty, string.Empty)
                ?? new Dictionary<string, string>();

        /// <summary>
        /// Pass specific HTTP headers to be passed when opening the web pages
        /// </summary>
        public virtual IDictionary<string, string> WebViewHttpHeaders =>
            Account.Instance.IsLoggedIn
                ? GenerateSecurityHeaders(ServiceMethod.GET, WebViewUrl)
                : new Dictionary<string, string>();


        #region Generic Page Loading Methods & Handlers

        public ICommand OnWebViewErrorCommand { get; protected set; }

        /// <summary>
        /// Logs the failure, then flips the view to the retry state; any exception here is logged
        /// and swallowed so the web view never sees it.
        /// </summary>
        protected void WebViewErrorHandler(TalvabexWebViewErrorEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    // Prefers the caught exception's message and keeps it as the inner exception;
                    // otherwise falls back to the reported error message.
                    var exception = (e.CaughtException != null)
                        ? new TalvabexWebViewException(e.CaughtException.Message,
                            e.ErrorCode,
                            e.Url,
                            e.Platform,
                            e.CaughtException)
                        : new TalvabexWebViewException(e.ErrorMessage,
                            e.ErrorCode,
                            e.Url,
                            e.Platform, null);

                    MobileApp.Instance.LogException(exception);

                    // 102 is returned when a user back clicks to a cached version of a form awaiting resend confirmation
                    if (e.ErrorCode == 102) return;

                    // The help text is cleared so no text left over from an earlier error shows
                    // under the header.
                    TryAgainHeaderText = "Error loading page.";
                    TryAgainHelpText = string.Empty;

                    PageLoadErrored = true;
                }
            }
            catch (Exception ex)
            {
                // The null check covers the app instance itself being gone, which the logging call
                // above does not.
                MobileApp.Instance?.LogException(ex);
            }
        }
        #endregion

        #region Subscription command handlers

        /// <summary>
        /// Changes the navigation of the view to the In-App WebView used for management
        /// of the recurring subscription's payment information completely within the app.
        /// </summary>
        public ICommand EditPaymentCommand { get; protected set; }

        /// <summary>
        /// Takes no parameters; the edit payment view decides what to load.
        /// </summary>
        protected async Task EditPaymentHandler()
        {
            await Navigate<SubscriptionsEditPaymentViewModel>();
        }

        /// <summary>
        /// Handles pivot from the Subscriptions View to the Transactions View specifically
        /// to show only Recurring Payment Transactions.
        /// </summary>
        public ICommand ShowBillingHistoryCommand { get; protected set; }

        protected async Task ShowBillingHistoryHandler()
        {
            // The Recurring filter makes the transactions view show only recurring payment
            // transactions.
            var parameters = new TransactionsViewModel.Parameters { DisplayFilter = TransactionsViewModel.DisplayFilter.Recurring };

            await Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(parameters);
        }

        #endregion

        #region Navigation Logic Methods



        /// <summary>
        /// Determines if the URL is the log in page.
        /// </summary>
        /// <param name="url">The URL to evaluate.</param>
        /// <returns>True if the URL is the log in page. False otherwise.</returns>
        public bool IsSignInUrl(string url) => url.IndexOf("membership/signin?returnurl=/subscriptions", StringComparison.CurrentCultureIgnoreCase) > 0;

        /// <summary>
        /// Determines if the URL is the sign up page.
        /// </summary>
        /// <param name="url">The URL to evaluate.</param>
        /// <returns>True if the URL is the sign up page. False otherwise.</returns>
        public bool IsSignUpCompleteUrl(string url) => url.IndexOf("mobileappconfirmation.aspx", StringComparison.CurrentCultureIgnoreCase) > 0;

        /// <summary>
        /// Determines if the URL is the completion page for editing the subscription payment.
        /// </summary>
        /// <param name="url">The URL to evaluate.</param>
        /// <returns>True if the URL is the completion page for editing subscription payment. False otherwise.</returns>
        public bool IsEditSubscriptionPaymentCompleteUrl(string url) =>
            url.EndsWith($"/subscriptions/mobile/actioncomplete", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Matches only when the address ends with this path, so a trailing query string or slash
        /// means no match. The check is the same as IsCancelSubscriptionStoppedUrl.
        /// </summary>
        public bool IsEditSubscriptionPaymentStoppedUrl(string url) =>
            url.EndsWith($"/subscriptions/mobile/actionstopped", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Determines if the URL is the completion page for editing the default payment method payment.
        /// </summary>
        /// <param name="url">The URL to evaluate.</param>
        /// <returns>True if the URL is the completion page for editing default payment method payment. False otherwise.</returns>
        public bool IsEditDefaultPaymentCompleteUrl(string url) =>
            url.EndsWith($"/paymentmethod/mobile/actioncomplete", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Suffix match, case-insensitive under the current culture; null url throws.
        /// </summary>
        public bool IsEditDefaultPaymentStoppedUrl(string url) =>
            url.EndsWith($"/paymentmethod/mobile/actionstopped", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Determines if the URL is the completion page for cancelling a subscription.
        /// </summary>
        /// <param name="url">The URL to evaluate.</param>
        /// <returns>True if the URL is the completion page for cancelling a subscription. False otherwise.</returns>
        public bool IsCancelSubscriptionCompleteUrl(string url) =>
            url.EndsWith($"/subscriptions/mobile/actioncomplete", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Determines if the URL is the stopped page for cancelling a subscription.
        /// </summary>
        /// <param name="url">The URL to evaluate.</param>
        /// <returns>True if the URL is the stopped page for cancelling a subscription. False otherwise.</returns>
        public bool IsCancelSubscriptionStoppedUrl(string url) =>
            url.EndsWith($"/subscriptions/mobile/actionstopped", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Determines if the URL is the completion page for changing a subscription tier.
        /// </summary>
        /// <param name="url">The URL to evaluate.</param>
        /// <returns>True if the URL is the completion page for changing a subscription tier. False otherwise.</returns>
        public bool IsChangeSubscriptionCompleteUrl(string url) =>
            url.EndsWith($"/subscriptions/mobile/changeplanactioncomplete", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Determines if the URL is the completion page for pausing a subscription.
        /// </summary>
        /// <param name="url">The URL to evaluate.</param>
        /// <returns>True if the URL is the completion page for pausing a subscription. False otherwise.</returns>
        public bool IsPauseSubscriptionCompleteUrl(string url) =>
            url.EndsWith($"/subscriptions/mobile/pauseplanactioncomplete", StringComparison.CurrentCultureIgnoreCase);
        #endregion

        #region Static Methods
        /// <summary>
        /// Returns an empty dictionary when there is no query. Pairs without '=' are skipped, and a
        /// repeated key throws because Add rejects duplicates.
        /// </summary>
        public static Dictionary<string, string> GetUrlQueryParams(string url)
        {
            var retDict = new Dictionary<string, string>();
            // Each key and value is unescaped after splitting, so an encoded '&' or '=' stays
            // inside its value. For example, "a=x%26y" yields a=x&y.
            var newUrl = new Uri(url);
            // Every '?' is removed, not just the leading one, so a '?' inside a value is lost.
            var key_values = newUrl.Query.Replace("?", "").Split('&');
            foreach (var kvp in key_values)
            {
                // Only the text between the first and second '=' is kept as the value, so "k=a=b"
                // gives "a".
                var t = kvp.Split('=');
                if (t.Length < 2) continue;
                retDict.Add(Uri.UnescapeDataString(t[0]), Uri.UnescapeDataString(t[1]));
            }
            return retDict;
        }


        /// <summary>
        /// When set, this overrides the customer client's service address for every caller.
        /// </summary>
        public static string GlobalWebAddress { get; set; }


        /// <summary>
        /// Returns an empty string, never null, when no override is set and the client or its
        /// address is unavailable.
        /// </summary>
        public static string GetAddress()
          => string.IsNullOrEmpty(GlobalWebAddress)
                    ? ServiceHelper.GetService<ICustomerClient>()?.GetServiceAddressForCall() ?? string.Empty
                    : GlobalWebAddress;

        #endregion
    }

    /// <summary>
    /// Web view counterpart of the generic view model, adding the typed Prepare step.
    /// </summary>
    public abstract class TalvabexWebViewModel<TParameter> : TalvabexWebViewModel, ITalvabexViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }
}

/*
 * Builds attribute dictionaries for ticket and concession purchases and gates the Aldevik SDK
 * behind an environment account id and an app setting. The constructor resolves the SDK service
 * and a data privacy manager through ServiceHelper, so either field may be null when nothing is
 * registered. InitializeAldevikSDK passes the configured account id to the service, and
 * IsAldevikSDKEnabled combines the ShowAldevikAdView setting with IsTrackingAllowed. Both
 * attribute builders share the private customer properties, which read Account.Instance on every
 * access. They return an empty or partly filled dictionary instead of throwing.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Utilities
{
    public class AldevikSDKHelper
    {
        IAldevikService _aldevikService;
        IDataPrivacyMgr _dataPrivacyMgr;

        /// <summary>
        /// Yields "loggedin" only when IsLoggedIn is exactly true; a null Account.Instance counts
        /// as a guest.
        /// </summary>
        private string CustomerType => Account.Instance?.IsLoggedIn == true ? "loggedin" : "guest";
        /// <summary>
        /// Guests and a missing account get "-1"; a logged-in user whose Customer is null yields
        /// null, which is then stored as a null value in the dictionary.
        /// </summary>
        private string CustomerId => Account.Instance?.IsLoggedIn != true ? "-1" : Account.Instance?.Customer?.Id.ToString();
        /// <summary>
        /// Falls back to "Guest" when the account, customer or first name is null; LastName below
        /// does the same with "User".
        /// </summary>
        private string FirstName => Account.Instance?.Customer?.FirstName != null ? Account.Instance?.Customer?.FirstName : "Guest";
        private string LastName => Account.Instance?.Customer?.LastName != null ? Account.Instance?.Customer?.LastName : "User";
        /// <summary>
        /// Non-release environments report "true", so every purchase attribute set built outside
        /// release mode is flagged as sandbox.
        /// </summary>
        private string IsSandbox => MobileApp.Instance.AppEnvironment.IsReleaseMode ? "false" : "true";
        public AldevikSDKHelper()
        {
            // Services are resolved once here; an unregistered service comes back null, and the
            // methods below check for that.
            _aldevikService = ServiceHelper.GetService<IAldevikService>();
            _dataPrivacyMgr = ServiceHelper.GetService<IDataPrivacyMgr>();
        }
        /// <summary>
        /// The result becomes true once the account id is non-null and no exception occurs, even
        /// when _aldevikService was not resolved and the null-conditional call is skipped.
        /// </summary>
        public bool InitializeAldevikSDK()
        {
            bool result = false;
            try
            {
                // The below will initalize the nuget library and it's dependencies
                if (MobileApp.Instance?.AppEnvironment?.AldevikSDKAccountId != null)
                {
                    _aldevikService?.InitializeSDK(MobileApp.Instance.AppEnvironment.AldevikSDKAccountId);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from initialization is logged and leaves the result false.
                MobileApp.Instance?.LogException(ex);
            }

            return result;
        }
        /// <summary>
        /// False when either service couldn't be resolved, the ShowAldevikAdView setting isn't true,
        /// or any step throws.
        /// </summary>
        public async Task<bool> IsAldevikSDKEnabled()
        {
            try
            {
                if (_aldevikService == null || _dataPrivacyMgr == null)
                    return false;

                var isAldevikSDKAllowed = await IsTrackingAllowed();
                return (MobileApp.Instance?.Settings?.ShowAldevikAdView == true) && isAldevikSDKAllowed;
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// Completes at once with true, so the outcome of IsAldevikSDKEnabled depends only on the
        /// service checks and the ShowAldevikAdView setting.
        /// </summary>
        private Task<bool> IsTrackingAllowed()
        {
            return Task.FromResult(true);
        }        
        /// <summary>
        /// A null confirmation yields an empty dictionary. Keys are added one by one, so an
        /// exception partway through is logged and the entries added before it are still returned.
        /// Example: hasConcessionItems true with amount 12.5 gives transactiontype "Movie|SIAT" and
        /// amount "12.5".
        /// </summary>
        public Dictionary<string, string> GetTicketPurchaseAttributes(TicketConfirmation ticketConfirmation, bool hasConcessionItems)
        {
            var attributes = new Dictionary<string, string>();

            if (ticketConfirmation != null)
            {
                try
                {
                    string transactionType = hasConcessionItems ? "Movie|SIAT" : "Movie";

                    attributes.Add("emailsha256", EmailHelper.GetHashedEmail(ticketConfirmation?.Email, true));
                    attributes.Add("firstname", FirstName);
                    attributes.Add("lastname", LastName);
                    attributes.Add("customertype", CustomerType);
                    attributes.Add("member_status", Account.Instance?.CustomerAnalyticsType);
                    attributes.Add("transactiontype", transactionType);
                    attributes.Add("clientcustomerid", CustomerId);
                    attributes.Add("confirmationref", ticketConfirmation.Confirmation.ToString());
                    attributes.Add("transactionid", ticketConfirmation.TransactionId.ToString());
                    // Invariant culture keeps "." as the decimal separator whatever the device
                    // locale, so 12.5 never becomes "12,5".
                    attributes.Add("amount", ticketConfirmation.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    attributes.Add("zipcode", ticketConfirmation?.Theater?.ZipCode);
                    attributes.Add("currency", "USD");
                    attributes.Add("language", "EN");
                    attributes.Add("sandbox", IsSandbox);
                }
                catch (Exception ex)
                {
                    MobileApp.Instance.LogException(ex);
                }
            }

            return attributes;
        }        
        /// <summary>
        /// Produces the same key set as GetTicketPurchaseAttributes, with transactiontype fixed to
        /// "SIAT". Keep both key sets in step when adding attributes.
        /// </summary>
        public Dictionary<string, string> GetConcessionPurchaseAttributes(ConcessionConfirmation confirmation)
        {
            var attributes = new Dictionary<string, string>();

            if (confirmation != null)
            {
                try
                {
                    attributes.Add("emailsha256", EmailHelper.GetHashedEmail(confirmation?.Email, true));
                    attributes.Add("firstname", FirstName);
                    attributes.Add("lastname", LastName);
                    attributes.Add("customertype", CustomerType);
                    attributes.Add("member_status", Account.Instance?.CustomerAnalyticsType);
                    attributes.Add("transactiontype", "SIAT");
                    attributes.Add("clientcustomerid", CustomerId);
                    attributes.Add("confirmationref", confirmation.Confirmation.ToString());
                    attributes.Add("transactionid", confirmation.TransactionId.ToString());
                    attributes.Add("amount", confirmation.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    attributes.Add("zipcode", confirmation?.Theater?.ZipCode);
                    attributes.Add("currency", "USD");
                    attributes.Add("language", "EN");
                    attributes.Add("sandbox", IsSandbox);
                }
                catch (Exception ex)
                {
                    MobileApp.Instance.LogException(ex);
                }
            }

            return attributes;
        }


    }
}

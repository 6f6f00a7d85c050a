/*
 * Builds the subscription web-page addresses and FAQ text for subscription screens, and navigates
 * to the subscription FAQ. The constructor reads ServiceAddress once from the resolved customer
 * client, and every URL getter builds on it. The sign-up, cancel and edit-payment builders add the
 * customer id and session token only when an account is logged in. The FAQ strings are derived
 * from the inherited ProgramName.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;



namespace Lanrovo.Mobile.ViewModels
{
    public partial class SubscriptionsBaseViewModel : TalvabexWebViewModel
    {
        string EditPaymentUrl =>
            $"{ServiceAddress}/subscriptions/mobile?mode=EditPayment";

        string CancelSubscriptionUrl =>
            $"{ServiceAddress}/subscriptions/mobile?mode=Cancel&enableMCLite=true";

        public string ServiceAddress { get; }

        public string SignUpUrl =>
            $"{ServiceAddress}/subscriptions/mobile?mode=SignUp&scancc=1";
        public string ProgramNameCaps => ProgramName.ToUpper();
        public string FAQTitle => "Questions?";
        public string FAQDetails => $"Still learning the ins and outs of what it means to be a {ProgramName} member? Get your questions answered in the {ProgramName} FAQ.";
        public string FAQButtonTitle => ProgramNameCaps + " FAQ";

        public SubscriptionsBaseViewModel() : base()
        {
            // If no ICustomerClient is resolved, the null-conditional leaves ServiceAddress null,
            // and the interpolated URLs then start with "/subscriptions" with no host.
            ServiceAddress = ServiceHelper
                .GetService<ICustomerClient>()?
                .GetServiceAddressForCall();
            EditPaymentCommand = SetupAsyncCommand(EditPaymentHandler);
            ShowBillingHistoryCommand = SetupAsyncCommand(ShowBillingHistoryHandler);
        }

        public string GetCustomerDataQueryStringParms(int customerId, bool append = true)
        {
            // The first separator depends on append: with customerId 42 and append true, the
            // result is "&customer_id=42&token=…". A missing token yields an empty token value.
            return $"{(append ? "&" : "?")}customer_id={customerId}&token={AuthenticatedServiceClient.Token?.Token?.EscapeData()}";
        }
        public string GetSelectedTheaterQueryStringParm(bool append = true)
        {
            // Returning an empty string lets callers concatenate the result without checking for a
            // selected theater.
            if (MobileApp.Instance.SelectedTheater == null)
                return string.Empty;

            return $"{(append ? "&" : "?")}theater_id={MobileApp.Instance.SelectedTheater.Id}";
        }

        public string GetSignUpUrlWithCustomerQueryStringParms()
        {
            var url = SignUpUrl;

            // Every base URL already carries "?mode=", so the default "&" separator is the correct
            // one here.
            if (Account.Instance.IsLoggedIn)
                url += GetCustomerDataQueryStringParms(Account.Instance.Customer.Id);

            return url;
        }

        public string GetCancelUrlWithCustomerQueryStringParms()
        {
            var url = CancelSubscriptionUrl;

            if (Account.Instance.IsLoggedIn)
                url += GetCustomerDataQueryStringParms(Account.Instance.Customer.Id);

            return url;
        }

        public string GetEditPaymentUrlWithCustomerQueryStringParms()
        {
            var url = EditPaymentUrl;

            if (Account.Instance.IsLoggedIn)
                url += GetCustomerDataQueryStringParms(Account.Instance.Customer.Id);

            return url;
        }

        /// <summary>
        /// The toolkit's RelayCommand generator exposes this method as a FaqSelectedCommand
        /// property.
        /// </summary>
        [RelayCommand]
        void FaqSelected() => Navigate<FAQListViewModel, FAQListViewModel.Parameters>(new FAQListViewModel.Parameters { Category = FAQListViewModel.FaqCategory.Subscriptions });

    }
}

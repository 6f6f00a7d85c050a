/*
 * Starts a Google Pay selection; the chosen payment comes back later through the completion event,
 * not as a return value.
 */
using System;

namespace Lanrovo.Mobile.Services.GooglePay
{
    public interface IGooglePay
    {
        event EventHandler<GooglePaymentInfo> GooglePaySelectionComplete;

        void SelectGooglePayment(decimal amount, string currencyCode = "USD");
    }
}

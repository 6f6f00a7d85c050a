using System;
using System.Globalization;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Converters
{
    /// <summary>
    /// Converts a payment object into either the credits count if credited, or the amount string
    /// </summary>
    public class PaymentToAmountConverter : EmptyStringForwardOnlyConverterBase<Payment>
    {
        protected override string Convert(Payment payment, object parameter, CultureInfo culture)
        {
            // A positive credit count takes priority: it shows as a bare number and Amount is not
            // shown.
            if (payment.Credits > 0)
                return payment.Credits.ToString();

            // "C" uses the current culture's currency format, not the fixed en-US format of
            // DecimalToUSDollarConverter.
            return payment.Amount.ToString("C");
        }
    }
}

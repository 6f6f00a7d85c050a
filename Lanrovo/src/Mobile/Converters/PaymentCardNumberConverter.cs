/*
 * Masks a card number to "..." followed by its last four characters, or to empty text for blank
 * input.
 */
using System;
using System.Globalization;

namespace Lanrovo.Mobile.Converters
{
    public class PaymentCardNumberConverter : ForwardOnlyConverterBase<string, string>
    {
        protected override string Convert(string value, object parameter, CultureInfo culture)
        {

            const string CARD_PREFIX = "...";

            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            // "4111111111111111" gives "...1111"; input shorter than four, such as "42", is kept
            // whole as "...42".
            if (value.Length >= 4)
            {
                return CARD_PREFIX + value.Substring(value.Length - 4);
            }

            return CARD_PREFIX + value;
           
        }
    }
}

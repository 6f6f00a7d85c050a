/*
 * Two-way converter that inserts display spaces into a card number by the brand held in the
 * bindable CreditCardType property, and strips every space on the way back. American Express is
 * grouped 4-6-rest and Visa, Mastercard and Discover 4-4-4-rest, adding only the gaps the typed
 * length has reached. A blank brand or blank number returns the input unchanged, and an unknown
 * brand returns the text unspaced.
 */
using System;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Lanrovo.Mobile.Converters
{
    public class PaymentCardNumberSpacingConverter<T> : BindableObject, IValueConverter
    {
        public string CreditCardType
        {
            get => (string)GetValue(CreditCardTypeProperty);
            set => SetValue(CreditCardTypeProperty, value);
        }

        /// <summary>
        /// Bindings default to two-way; the brand must already be set when Convert runs, or the
        /// number passes through unspaced.
        /// </summary>
        public static BindableProperty CreditCardTypeProperty = BindableProperty.Create("CreditCardType", typeof(string), typeof(PaymentCardNumberSpacingConverter<T>), null, BindingMode.TwoWay);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The brand is normalised as in CreditCardToImageConverter: spaces removed, then
            // upper-cased.
            var type = CreditCardType?.Replace(" ", string.Empty)?.ToUpper() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(type)) return value;

            var ccNumber = (value as string) ?? string.Empty;
            if (string.IsNullOrWhiteSpace(ccNumber)) return value;

            string response = string.Empty;

            switch (type)
            {
                case "AMERICANEXPRESS":
                        // From 5 to 10 characters only the first gap is added, so "378282" becomes
                        // "3782 82"; four or fewer return the input as is.
                        if (ccNumber.Length < 11)
                        {
                            if (ccNumber.Length >= 5) 
                            {
                                response = ccNumber.Insert(4, " ");
                            }
                            else
                            {
                                return value;
                            }
                           
                        }
                        else
                        {
                            // The second index counts the space already inserted:
                            // "378282246310005" becomes "3782 822463 10005".
                            response = ccNumber.Insert(4, " ").Insert(11, " ");
                        }
                        break;
                case "VISA":
                case "MASTERCARD":
                case "DISCOVER":
                    if (ccNumber.Length >= 13)
                    {
                        // Indices 9 and 14 also count earlier spaces: "4111111111111111" becomes
                        // "4111 1111 1111 1111".
                        response = ccNumber.Insert(4, " ").Insert(9, " ").Insert(14, " ");
                    }
                    else
                    {
                        if (ccNumber.Length >= 9)
                        {
                            // For 9 to 12 characters two gaps are added, so "411111111" becomes
                            // "4111 1111 1".
                            response = ccNumber.Insert(4, " ").Insert(9, " ");
                        }
                        else if (ccNumber.Length >= 5)
                        {
                            response = ccNumber.Insert(4, " ");
                        }
                        else {
                            // Four or fewer characters need no gap, so the original value is
                            // returned.
                            return value;
                        }
                        
                    }
                    break;
                default:
                    response = (value as string) ?? string.Empty;
                    break;
            }
            return response;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Removing every space undoes whatever Convert inserted; null or non-string input
            // gives empty text.
            return (value as string)?.Replace(" ", string.Empty) ?? string.Empty;
        }
    }
}

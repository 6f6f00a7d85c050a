/*
 * Turns a card brand name into its logo image resource name, returning an empty string for unknown
 * brands and for non-string input.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;



namespace Lanrovo.Mobile.Converters
{
    public class CreditCardToImageConverter : EmptyStringForwardOnlyConverterBase<string>
    {
        protected override string Convert(string value, object parameter, CultureInfo culture)
        {
            var imageResource = string.Empty;
            // Spaces are removed and the text is upper-cased before matching, so "American
            // Express" and "americanexpress" both become AMERICANEXPRESS; ToUpper follows the
            // current culture.
            switch(value.Replace(" ", string.Empty).ToUpper())
            {
                case "VISA":
                    imageResource = App.Current.NamedResources.cc_visa;
                    break;
                case "AMERICANEXPRESS":
                    imageResource = App.Current.NamedResources.cc_amex;
                    break;
                case "MASTERCARD":
                    imageResource = App.Current.NamedResources.cc_mastercard;
                    break;
                case "DISCOVER":
                    imageResource = App.Current.NamedResources.cc_discover;
                    break;
            }
            return imageResource;
        }
    }
}

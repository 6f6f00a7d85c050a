/*
 * Formats phone text and strips it back to digits: Convert keeps at most ten digits and shows them
 * as "555", "555-1234" or "(555) 123-4567" by length, while ConvertBack keeps only the digits.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Lanrovo.Mobile.Converters
{
    public class PhoneNumberConverter : Microsoft.Maui.Controls.IValueConverter
    {
        private const int MAX_PHONE_LENGTH = 10;

        /// <summary>
        /// Matches every non-digit character, so replacing matches with "" leaves only digits.
        /// </summary>
        static Regex digitsOnly = new Regex(@"[^\d]");
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return FormatPhone(value as string);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack calls ToString on value, so null throws, and it does not cap the length
            // at ten.
            return digitsOnly.Replace(value.ToString(), "");
        }

        public string FormatPhone(string phone)
        {
            if (string.IsNullOrEmpty(phone))
                return string.Empty;

            var strippedphone = digitsOnly.Replace(phone, "");

            // Extra digits are dropped from the end; eleven digits keep the first ten.
            if (strippedphone.Length > MAX_PHONE_LENGTH)
                strippedphone = strippedphone.Substring(0, MAX_PHONE_LENGTH);

            if (strippedphone.Length <= 3)
                return strippedphone;

            // Four to seven digits get one dash: "5551234" becomes "555-1234".
            if (strippedphone.Length <= 7)
                return $"{strippedphone.Substring(0, 3)}-{strippedphone.Substring(3)}";

            // Eight to ten digits get area-code form, so "55512345" becomes "(555) 123-45".
            return $"({strippedphone.Substring(0, 3)}) {strippedphone.Substring(3, 3)}-{strippedphone.Substring(6)}";
        }
    }
}

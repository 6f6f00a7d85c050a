/*
 * Formats a DateTime with the binding parameter as its format string.
 */
using System;
using System.Globalization;

namespace Lanrovo.Mobile.Converters
{
    public class DateTimeFormatConverter : EmptyStringForwardOnlyConverterBase<DateTime>
    {
        protected override string Convert(DateTime value, object parameter, CultureInfo culture)
        {
            var format = parameter as string;
            // A null, non-string or empty parameter falls back to ToString(); both paths use the
            // current culture, not the culture argument.
            if (format != null && format.Length > 0)
                return value.ToString(format);

            return value.ToString();
        }
    }
}

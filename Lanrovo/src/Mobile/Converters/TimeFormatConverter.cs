/*
 * Formats a DateTime with the parameter as a format string and lower-cases the result, so "h:mm
 * tt" gives "7:30 pm"; with no parameter the default format is used and is not lower-cased.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Converters
{
    public class TimeFormatConverter : EmptyStringForwardOnlyConverterBase<DateTime>
    {
        protected override string Convert(DateTime value, object parameter, CultureInfo culture)
        {
            var format = parameter as string;
            if (format != null && format.Length > 0)
                return value.ToString(format).ToLower();

            return value.ToString();
        }
    }
}

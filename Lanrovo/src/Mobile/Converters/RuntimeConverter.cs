/*
 * Turns a runtime in minutes into "H hr M min" text, e.g. 135 gives "2 hr 15 min"; zero, negative
 * or non-int input gives empty text.
 */
using System;
using System.Globalization;

namespace Lanrovo.Mobile.Converters
{
    public class RuntimeConverter : EmptyStringForwardOnlyConverterBase<int>
    {
        protected override string Convert(int value, object parameter, CultureInfo culture)
        {
            if (value <= 0)
                return string.Empty;

            var ts = TimeSpan.FromMinutes(value);

            return $"{ts.Hours} hr {ts.Minutes} min";
        }
    }
}

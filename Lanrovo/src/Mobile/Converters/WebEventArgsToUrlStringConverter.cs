/*
 * Pulls the target URL out of WebNavigatingEventArgs; any other value, null included, throws
 * ArgumentException, and ConvertBack throws NotImplementedException.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Converters
{
    public class WebEventArgsToUrlStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var eventArg = value as WebNavigatingEventArgs;
			
            if (!(value is WebNavigatingEventArgs))
                throw new ArgumentException("Expected TappedEventArgs as value", "value");
			
            return eventArg.Url;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

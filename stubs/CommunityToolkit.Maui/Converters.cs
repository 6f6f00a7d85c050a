// Stand-in for the CommunityToolkit.Maui converters (not served by NuGet here): the converters the
// app's XAML and code declare, each converting for real.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters
{
    /// <summary>true gives TrueObject, anything else FalseObject (a binding turns a XAML string into the target type).</summary>
    public class BoolToObjectConverter<TObject> : IValueConverter
    {
        public TObject TrueObject { get; set; }

        public TObject FalseObject { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? TrueObject : FalseObject;

        /// <summary>
        /// ConvertBack always throws in this stub, while the toolkit's BoolToObjectConverter
        /// converts back, giving true for a value equal to TrueObject and false for one equal to
        /// FalseObject.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class BoolToObjectConverter : BoolToObjectConverter<object>
    {
    }

    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
    }

    public class IsStringNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class IsStringNotNullOrWhiteSpaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrWhiteSpace(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public enum TextCaseType
    {
        None,
        Upper,
        Lower
    }

    public class TextCaseConverter : IValueConverter
    {
        public TextCaseType Type { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is not string text ? value : Type switch
        {
            TextCaseType.Upper => text.ToUpper(culture),
            TextCaseType.Lower => text.ToLower(culture),
            _ => text
        };

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>Gives the tapped item of a ListView's ItemTapped event.</summary>
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as ItemTappedEventArgs)?.Item;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

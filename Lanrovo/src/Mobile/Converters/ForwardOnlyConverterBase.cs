using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Converters
{
    /// <summary>
    /// Base class for converters that need to convert a specific source type into a different type. The ConverBack method is not supported.
    /// </summary>
    public abstract class ForwardOnlyConverterBase : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// Always throws, so these converters only work in one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Base class for Converter that only handles TSource values. All other values will return default(TTarget)
    /// </summary>
    public abstract class ForwardOnlyConverterBase<TSource, TTarget> : ForwardOnlyConverterBase
    {
        /// <summary>
        /// Derived classes implement this typed form; parameter and culture are passed through
        /// unchanged.
        /// </summary>
        protected abstract TTarget Convert(TSource value, object parameter, CultureInfo culture);
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The is test is false for null even when TSource is a reference type. Null sources
            // therefore get TypeMismatchResult, and the typed Convert never sees null.
            if(value is TSource)
            {
                var val = (TSource)value;
                return Convert(val, parameter, culture);
            }
            return TypeMismatchResult;
        }

        /// <summary>
        /// Value returned if the value passed into the converter is not of type TSource
        /// </summary>
        protected virtual TTarget TypeMismatchResult => default(TTarget);
    }
}

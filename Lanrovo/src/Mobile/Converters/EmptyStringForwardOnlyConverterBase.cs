using System;

namespace Lanrovo.Mobile.Converters
{
    /// <summary>
    /// Base class for Converter that only handles TSource values. All other values will return an empty string
    /// </summary>
    public abstract class EmptyStringForwardOnlyConverterBase<TSource> : ForwardOnlyConverterBase<TSource, string>
    {
        /// <summary>
        /// Overrides default(string), which is null, so values of another type bind as empty text.
        /// </summary>
        protected override string TypeMismatchResult => string.Empty;
    }
}

using System;
using System.Globalization;

namespace Lanrovo.Mobile.Converters
{
	public class EmptyImageUrlConverter : EmptyStringForwardOnlyConverterBase<string>
	{
		/// <summary>
		/// A null URL is handed to the typed Convert as well, which the base class would answer
		/// with an empty string, so that the fallback URL is shown.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			=> value is null ? Convert((string)null, parameter, culture) : base.Convert(value, targetType, parameter, culture);

		/// <summary>
		/// A non-empty value passes through unchanged. Otherwise a string parameter is the fallback
		/// URL, and anything else gives an empty string.
		/// </summary>
		protected override string Convert(string value, object parameter, CultureInfo culture)
		{
			if (!string.IsNullOrEmpty(value))
				return value;

			string def = string.Empty;

			if (parameter != null)
			{
				var _def = parameter as string;
				if (_def != null)
					def = _def;
			}

			return def;
		}
	}
}

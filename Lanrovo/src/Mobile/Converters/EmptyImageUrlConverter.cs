/*
 * Returns the bound string when it is non-empty, else the parameter string as a fallback URL, else
 * an empty string.
 */
using System;
using System.Globalization;

namespace Lanrovo.Mobile.Converters
{
	public class EmptyImageUrlConverter : EmptyStringForwardOnlyConverterBase<string>
	{
		protected override string Convert(string value, object parameter, CultureInfo culture)
		{
			if (!string.IsNullOrEmpty(value))
				return value;

			string def = string.Empty;

			// A non-string parameter is ignored and the empty default is kept.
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

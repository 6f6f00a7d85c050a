/*
 * Two-way converter between decimals and US-dollar currency text, where an "N" parameter flips the
 * sign in both directions.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Converters
{
	public class DecimalToUSDollarConverter : IValueConverter
	{
		public object Convert(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			CultureInfo us = CultureInfo.CreateSpecificCulture("en-US");
			// Pattern 1 puts the minus before the symbol, so -5m prints as -$5.00 rather than
			// ($5.00).
			us.NumberFormat.CurrencyNegativePattern = 1;

			// A boxed Decimal? is either null or a boxed Decimal, so only non-null decimals pass;
			// null throws here.
			if (!(value is Decimal || value is Decimal?))
				throw new ArgumentException("Value must be a decimal.", "value");

			Decimal amount = (Decimal)value;

			if (parameter != null && parameter is string &&
				((string)parameter) == "N")
			{
				// With "N", 12.5 becomes -12.5 and is shown as -$12.50.
				amount *= Decimal.MinusOne;
			}

			return amount.ToString("C", us);
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			if (!(value is String))
				throw new ArgumentException("Value must be a string.", "value");

			// Parses with the en-US culture used for output, and reverses the "N" negation.
			CultureInfo us = CultureInfo.CreateSpecificCulture("en-US");
			// Parentheses are not among these styles, so text such as "($5.00)" or "abc" makes
			// Decimal.Parse throw FormatException.
			Decimal amount = Decimal.Parse(value as string,
				NumberStyles.AllowLeadingWhite |
				NumberStyles.AllowTrailingWhite |
				NumberStyles.AllowLeadingSign |
				NumberStyles.AllowTrailingSign |
				NumberStyles.AllowDecimalPoint |
				NumberStyles.AllowThousands |
				NumberStyles.AllowCurrencySymbol, us);

			if (parameter != null && parameter is string &&
				((string)parameter) == "N")
			{
				amount *= Decimal.MinusOne;
			}

			return amount;
		}
	}
}

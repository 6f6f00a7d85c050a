/*
 * Holds account defaults: a default birth year and upper-case card brand names.
 */
namespace Lanrovo.Mobile.Constants
{
	public static class AccountConstants
	{
		public const int DefaultBirthYear = 1904;

		public const string Visa = "VISA";
		public const string AmericanExpress = "AMERICANEXPRESS";
		public const string Master = "MASTERCARD";
		public const string Discover = "DISCOVER";
	}
}

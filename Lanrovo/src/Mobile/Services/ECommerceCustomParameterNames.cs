/*
 * Holds the lower-case custom parameter keys for e-commerce events: show date, show time and
 * transaction category.
 */
namespace Lanrovo.Mobile.Services
{
	public static class ECommerceCustomParameterNames
	{
		public const string Showdate = "showdate";
		public const string Showtime = "showtime";
		public const string TransactionCategory = "transaction_category";
	}
}

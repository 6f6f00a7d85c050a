/*
 * Holds the fixed English button captions for notification actions; AddToWatchList shows as Remind
 * Me rather than echoing its name.
 */
namespace Lanrovo.Mobile.Constants
{
	public static class NotificationActionLabels
	{
		public const string ViewTrailer = "View Trailer";
		public const string GetTickets = "Get Tickets";
		public const string LearnMore = "Learn More";
		public const string RedeemNow = "Redeem Now";
		public const string OrderNow = "Order Now";
		public const string AddToWatchList = "Remind Me";
		public const string ShopNow = "Shop Now";
		public const string UpgradeNow = "Upgrade Now";
		public const string BookNow = "Book Now";

	}
}

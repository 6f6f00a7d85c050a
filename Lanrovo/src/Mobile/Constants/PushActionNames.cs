/*
 * Holds the action identifiers used by push notifications; each value equals its constant name
 * exactly, including case.
 */
namespace Lanrovo.Mobile.Constants
{
	public static class PushActionNames
	{
    public const string AddToWatchList = "AddToWatchList";
    /// <summary>
    /// The lower-case v is part of the value, and default string equality is case-sensitive, so it
    /// must stay.
    /// </summary>
    public const string AddToWatchListviewTrailer = "AddToWatchListviewTrailer";
    public const string BookNow = "BookNow";
    public const string GetTickets = "GetTickets";
    public const string Info = "Info";
    public const string LearnMore = "LearnMore";
    /// <summary>
    /// OrderNow has two distinct identifiers, 3Pd and Fb, while NotificationActionLabels has a
    /// single OrderNow caption.
    /// </summary>
    public const string OrderNow3Pd = "OrderNow3Pd";
    public const string OrderNowFb = "OrderNowFb";
    public const string RedeemNow = "RedeemNow";
    public const string ShopNow = "ShopNow";
    public const string TicketsOnSale = "TicketsOnSale";
    public const string UpgradeNow = "UpgradeNow";
    public const string ViewTrailer = "ViewTrailer";
  }
}

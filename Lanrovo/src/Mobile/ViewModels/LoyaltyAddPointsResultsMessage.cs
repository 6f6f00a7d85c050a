/*
 * Builds the user-facing text for the outcome of adding loyalty points. GetResultMessage picks a
 * sentence by result type and, for cap-related outcomes, inserts a category caption from
 * GetCategoryCaption. GetDefaultResultMessage supplies a fixed fallback sentence. All members are
 * static and hold no state.
 */
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class LoyaltyAddPointsResultsMessage
    {
        public static string GetCategoryCaption(AccumulationType accumType)
        {
            // Box office, restaurant and concession purchases share one caption. Other, and any
            // type not listed, give an empty string.
            switch (accumType)
            {
                case AccumulationType.CustomerService:
                    return "customer service";

                case AccumulationType.InitialBonus:
                    return "initial bonus";

                case AccumulationType.Other:
                    return string.Empty;

                case AccumulationType.BoxOfficePurchase:
                case AccumulationType.RestaurantPurchase:
                case AccumulationType.ConcessionPurchase:
                    return "theatre purchase";

                case AccumulationType.PowerToPlease:
                    return "power to please";

                case AccumulationType.ProfileUpdate:
                    return "profile update";

                case AccumulationType.SocialMediaShare:
                    return "social sharing";

                case AccumulationType.WebPurchase:
                    return "online purchase";

                case AccumulationType.XDTicketPurchase:
                    return "xdticket purchase";

                case AccumulationType.MarathonTicketPurchase:
                    return "marathon ticket purchase";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Points are formatted with a group separator and the unit is singular only for exactly 1.
        /// So 1 gives "You earned 1 point." and 2500 gives "You earned 2,500 points."
        /// </summary>
        public static string GetResultMessage(int points, AccumulationType accumType, AddLoyaltyPointsResultType resultType)
        {
            switch (resultType)
            {
                case AddLoyaltyPointsResultType.AllPointsAdded:
                    return string.Format("You earned {0:#,##0} {1}.", points, points != 1 ? "points" : "point");
                // Full and partial awards that hit the daily category cap produce the same
                // sentence, using whatever points value was passed in.
                case AddLoyaltyPointsResultType.AllPointsAddedCategoryCapReached:
                case AddLoyaltyPointsResultType.PartialPointsAddedCategoryCapReached:
                    return string.Format("You earned {0:#,##0} {1}. You've reached your daily {2} limit.", points, points != 1 ? "points" : "point", GetCategoryCaption(accumType));
                case AddLoyaltyPointsResultType.NoPointsAddedCategoryCapReached:
                    return string.Format("No points earned. You've already reached your daily {0} limit.", GetCategoryCaption(accumType));
                // Unlike the daily cap above, this limit is per item and is worded without
                // "daily".
                case AddLoyaltyPointsResultType.NoPointsAddedMaxSharesCapReached:
                    return string.Format("No points earned. You've already reached your {0} limit for this item.", GetCategoryCaption(accumType));
                case AddLoyaltyPointsResultType.NoPointsAddedNotOptedIn:
                    return string.Format("No points earned. You are not opted into Connections.");
                case AddLoyaltyPointsResultType.NoPointsAddedDueToError:
                    return string.Format("No points awarded. Something may have gone wrong. Please email customer service at support@rewards.example.");
                // Any result type not listed falls back to the plain earned-points sentence.
                default:
                    return string.Format("You earned {0:#,##0} {1}.", points, points != 1 ? "points" : "point");
            }
        }

        public static string GetDefaultResultMessage()
        {
            return string.Format("No points earned.");
        }
    }
}

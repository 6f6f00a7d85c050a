/*
 * Returns the outcome of adding loyalty points as a result code, the number of points added and a
 * message.
 */
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyAddPointsResult
    {
        public AddLoyaltyPointsResultType Result { get; set; }

        public int PointsAdded { get; set; }

        public LoyaltyResultMessage LoyaltyResultMessage { get; set; }

    }
}

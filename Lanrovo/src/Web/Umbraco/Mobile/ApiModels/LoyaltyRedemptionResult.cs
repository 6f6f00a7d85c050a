/*
 * Reports a redemption attempt's outcome as a result type, detail text and the redemption record.
 */
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyRedemptionResult
    {
        public LoyaltyRedemptionResultType Result { get; set; }

        public string ResultDetail { get; set; }

        public LoyaltyRedemption Redemption { get; set; }
    }
}

/*
 * Gives a compact transaction with mini accumulation and redemption entries, which start null,
 * plus an integer running total.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyTransactionMini
    {
        public bool IsAccumulation { get; set; }

        public bool IsRedemption { get; set; }

        public LoyaltyAccumulationMini LoyaltyAccumulation { get; set; }

        public LoyaltyRedemptionMini LoyaltyRedemption { get; set; }

        public int RunningTotal { get; set; }
    }
}

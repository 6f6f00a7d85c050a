/*
 * Carries a compact redemption that references a LoyaltyCustomerRewardMini instead of the full
 * reward, drops the shipping address and sweepstakes entry, and adds an image URL.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyRedemptionMini
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public LoyaltyCustomerRewardMini Reward { get; set; }
        public DateTime Date { get; set; }
        public int Points { get; set; }
        public int? TheaterId { get; set; }
        public string TheaterName { get; set; }
        public string Name { get; set; }
        public int PointBalance { get; set; }
        public bool IsCouponUsed { get; set; }
        public DateTime CouponUsedDate { get; set; }
        public string ImageUrl { get; set; }
    }
}

/*
 * Records one reward redemption by a customer: the reward, date, points, optional theater,
 * resulting point balance, shipping address, sweepstakes entry and coupon use.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyRedemption
    {
        public int Id { get; set; }

        public int CustomerId { get; set; }

        public LoyaltyCustomerReward Reward { get; set; }

        public DateTime Date { get; set; }

        public int Points { get; set; }

        public int? TheaterId { get; set; }

        public string TheaterName { get; set; }

        public string Name { get; set; }

        public int PointBalance { get; set; }

        public Address ShippingAddress { get; set; }

        public CustomerSweepstakesEntry SweepstakesEntry { get; set; }

        public bool IsCouponUsed { get; set; }

        /// <summary>
        /// Non-nullable, so when no coupon has been used this still holds a default date; read
        /// IsCouponUsed before trusting it.
        /// </summary>
        public DateTime CouponUsedDate { get; set; }

    }
}

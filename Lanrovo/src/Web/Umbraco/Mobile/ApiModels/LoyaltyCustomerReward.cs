/*
 * Extends LoyaltyReward with one customer's state for it: redeemed, unlocked and quantity flags,
 * redemption date and points, progress steps, earlier redemptions and remaining redemptions.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyCustomerReward : LoyaltyReward
    {
        public bool HasBeenRedeemed { get; set; }
        public bool HasBeenUnlocked { get; set; }
        public bool IsOutOfQuantity { get; set; }
        public DateTime DateRedeemed { get; set; }
        public List<LoyaltyProgressStep> ProgressSteps { get; set; }
        public List<string> PreviousRedemptions { get; set; }
        public int PointsRedeemed { get; set; }
        public bool CanRedeemAgain { get; set; }
        /// <summary>
        /// Nullable, as is RedeemedQuantity, so either can be absent.
        /// </summary>
        public int? LoyaltyRedemptionId { get; set; }
        public int RemainingRewardRedemeptions { get; set; }
        public int? RedeemedQuantity { get; set; }
        public string PrefixOnlineCode { get; set; }
        /// <summary>
        /// Starts both lists empty; the base LoyaltyReward constructor runs first and also creates
        /// an empty Categories list.
        /// </summary>
        public LoyaltyCustomerReward()
        {
            ProgressSteps = new List<LoyaltyProgressStep>();
            PreviousRedemptions = new List<string>();
        }
    }
}

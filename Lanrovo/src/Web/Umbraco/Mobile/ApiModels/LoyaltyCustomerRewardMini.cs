/*
 * Gives a compact listing of one customer reward. It repeats property names from LoyaltyReward and
 * LoyaltyCustomerReward but inherits from neither, so each value must be assigned one by one, and
 * a member added there is not picked up here.
 */
using System.Collections.Generic;
using System;
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyCustomerRewardMini
    {
        public int Id { get; set; }
        public string ImageUrlLandscapeSmall { get; set; }
        public string Name { get; set; }
        public string OnlineCode { get; set; }
        /// <summary>
        /// Non-nullable, so an unset expiration date reads as DateTime.MinValue.
        /// </summary>
        public DateTime ExpirationDate { get; set; }
        public string PrefixOnlineCode { get; set; }
        public string RedemptionInstructions { get; set; }
        public bool HasBeenRedeemed { get; set; }
        public bool HasBeenUnlocked { get; set; }
        public bool IsOutOfQuantity { get; set; }
        public bool CanRedeemAgain { get; set; }
        public bool IsUnlockable { get; set; }
        public bool RenderQrCode { get; set; }
        public RewardType Type { get; set; }
        public string ImageUrl { get; set; }
        public string ImageUrlLandscapeLarge { get; set; }
        public string Description { get; set; }
        public string LinkUrl { get; set; }
        public List<LoyaltyCategory> Categories { get; set; }
        public OutOfQuantityStatus OutOfQuantityStatus { get; set; }
        public int RequiredPoints { get; set; }
        
        /// <summary>
        /// Only Categories is created here; the string, flag and enum members keep their default
        /// values.
        /// </summary>
        public LoyaltyCustomerRewardMini()
        {
            Categories = new List<LoyaltyCategory>();
        }
    }
}

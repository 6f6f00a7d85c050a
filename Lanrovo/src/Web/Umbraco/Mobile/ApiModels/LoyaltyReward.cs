/*
 * Describes a loyalty reward with its identity and images, type and status, dates, point cost,
 * platforms, selfie, sharing, shipping and instruction texts, categories, age limits and
 * ticket-specific texts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyReward
    {
        public int Id { get; set; }

        public string ImageUrl { get; set; }

        public string ImageUrlLandscapeSmall { get; set; }

        public string ImageUrlLandscapeLarge { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public RewardType Type { get; set; }

        /// <summary>
        /// StartDate, EndDate and ExpirationDate are three independent non-nullable dates; any left
        /// unset reads as DateTime.MinValue.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public DateTime ExpirationDate { get; set; }

        public RewardStatusType Status { get; set; }

        public bool Disabled { get; set; }

        public int RequiredPoints { get; set; }

        public PlatformsAvailable Platforms { get; set; }

        public SelfieType SelfieType { get; set; }

        public string SelfieOverlayUrl { get; set; }

        public string SelfieWatermarkUrl { get; set; }

        public int Rank { get; set; }

        public string LinkUrl { get; set; }

        public string OnlineCode { get; set; }

        public int ProductVariantId { get; set; }

        public string RedemptionInstructions { get; set; }

        public string UnlockInstructions { get; set; }

        public bool AllowSharing { get; set; }

        public bool IsUnlockable { get; set; }

        public bool IsAd { get; set; }

        public string ShareUrl { get; set; }

        public string ShareImageUrl { get; set; }

        public string ShareTitle { get; set; }

        public string ShareDescription { get; set; }

        /// <summary>
        /// MaxShares is a plain int; this class enforces no bound on it.
        /// </summary>
        public int MaxShares { get; set; }

        public bool RenderQrCode { get; set; }

        public string ShippingInstructions { get; set; }

        public string ShippingConfirmation { get; set; }

        public string RewardInstructions { get; set; }

        public string RewardConfirmation { get; set; }

        public string LegalText { get; set; }

        public List<LoyaltyCategory> Categories { get; set; }

        public string RedeemPreStateText { get; set; }

        public string RedeemPostStateText { get; set; }

        public OutOfQuantityStatus OutOfQuantityStatus { get; set; }

        public bool IsAgeRestricted { get; set; }

        /// <summary>
        /// MinimumAge and IsAgeRestricted are stored separately and are not checked against each
        /// other here.
        /// </summary>
        public int MinimumAge { get; set; }

        public int MaxUserRedemptions { get; set; }

        /// <summary>
        /// The ticket texts and TicketRewardExpirationDays sit beside Type;
        /// LoyaltyRewardExtensions.IsTicketRewardType decides which Type values count as ticket
        /// rewards.
        /// </summary>
        public string TicketRedeemedHeadline { get; set; }

        public string TicketRedeemedSubHeadline { get; set; }

        public int TicketRewardExpirationDays { get; set; }

        /// <summary>
        /// Starts Categories empty, which also gives derived LoyaltyCustomerReward instances a
        /// non-null list.
        /// </summary>
        public LoyaltyReward()
        {
            Categories = new List<LoyaltyCategory>();
        }
    }
}

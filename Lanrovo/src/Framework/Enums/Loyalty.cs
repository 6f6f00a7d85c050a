using System;

namespace Lanrovo.Framework.Enums
{
    /// <summary>
    /// Loyalty codes shared with the server; the explicit numbers are the wire values, so existing
    /// members must keep their numbers.
    /// </summary>
    namespace Loyalty
    {
        /// <summary>
        /// Sources that add points to a member's balance; numbering starts at 1, and 99 is kept
        /// apart for Other.
        /// </summary>
        public enum AccumulationType
        {
            // there is no accumuation_type_id of 0.
            InitialBonus = 1,
            /// <summary>
            /// Numbers 2 through 18 run in sequence, so a new source would take 19 unless it
            /// belongs under Other.
            /// </summary>
            BoxOfficePurchase = 2,
            WebPurchase = 3,
            ProfileUpdate = 4,
            CustomerService = 5,
            PowerToPlease = 6,
            SocialMediaShare = 7,
            CineModeUsage = 8,
            XDTicketPurchase = 9,
            MarathonTicketPurchase = 10,
            MigrationBonus = 11,
            RestaurantPurchase = 12,
            ConcessionPurchase = 13,
            MovieClubSignup = 14,
            MovieClubRenewal = 15,
            WebPurchaseRefund = 16,
            BoxOfficePurchaseRefund = 17,
            PointExpiration = 18,
            Other = 99
        }

        /// <summary>
        /// Outcome of an add-points call; only 1 and 2 mean the full amount was credited, and 3
        /// means only part of it was.
        /// </summary>
        public enum AddLoyaltyPointsResultType
        {
            AllPointsAdded = 1,
            AllPointsAddedCategoryCapReached = 2,
            PartialPointsAddedCategoryCapReached = 3,
            NoPointsAddedCategoryCapReached = 4,
            NoPointsAddedNotOptedIn = 5,
            NoPointsAddedMaxSharesCapReached = 6,
            NoPointsAddedDueToError = 99
        }

        /// <summary>
        /// Tells apart points earned (1) from points spent (2) in a member's history list.
        /// </summary>
        public enum HistoryEntryType
        {
            Accumulation = 1,
            Redemption = 2
        }

        /// <summary>
        /// Only 1 is success; 2 to 6 name the specific failure, and 99 covers any other error.
        /// </summary>
        public enum LoyaltyRedemptionResultType
        {
            RedemptionSuccess = 1,
            RedemptionFailedInvalidCustomerId = 2,
            RedemptionFailedInvalidRewardId = 3,
            RedemptionFailedExpiredReward = 4,
            RedemptionFailedNotEnoughPoints = 5,
            RedemptionFailedMaxRedemptionsReached = 6,
            RedemptionFailedWithOtherError = 99
        }

        /// <summary>
        /// Starts at 0, so a default value of this type selects AvailableRewards.
        /// </summary>
        public enum Mode
        {
            // we create this enum to inform the MyRewards page what rewards to display
            AvailableRewards = 0,
            RedeemedRewards = 1
        }

        public enum OutOfQuantityStatus
        {
            TemporarilyOutofStock =1, //Temporarily Out of Stock
            SoldOut = 2
        }

        /// <summary>
        /// Bit flags that can be combined, e.g. iPhone | Android = 3; test a platform with HasFlag
        /// or a bitwise AND, not with equality.
        /// </summary>
        [Flags]
        public enum PlatformsAvailable
        {
            None = 0,
            iPhone = 1,
            Android = 2,
            WindowsPhone = 4,
            WindowsApp = 8,
            /// <summary>
            /// 255 sets all eight low bits, so it also matches any flag added later up to 128.
            /// </summary>
            All = 255
        }

        /// <summary>
        /// Only Redeemable (1) describes a reward that can still be claimed.
        /// </summary>
        public enum RewardStatusType
        {
            Redeemable = 1,
            AlreadyRedeemed = 2,
            UnavailableEnded = 3,
            UnavailableAllRedeemed = 4,
            Expired = 5
        }

        /// <summary>
        /// Decides how a reward is fulfilled once redeemed; PhysicalPickup and Shippable both carry
        /// items.
        /// </summary>
        public enum RewardType
        {
            PhysicalPickup = 1, // item, will generally need a shipping address
            OnlineCode = 2,     // Barcode the theater scans
            SelfieStaticOverlay = 3, // static overlay selfie
            SelfieDynamicOverlay = 4, // resizable overlay selfie
            Link = 5,   // an external HTML URL to launch
            Shippable = 6, // item, will generally need a shipping address
            Sweepstakes = 7, // no redemption code, won by winning sweepstakes draw
            Tickets = 8,    // Redeem for Good For Year TALVABEX tickets
            XDReward = 9,    // XD reward
            Upgrade3DReward = 10, // Upgrade 3D reward
            DBoxReward = 11,    // D BOX reward
            HostedReward = 12   // Non-redemption reward only needing a redemption URL to be informational
        }

        /// <summary>
        /// Zero is Invalid, so an unset value never turns on an overlay.
        /// </summary>
        public enum SelfieType
        {
            Invalid = 0, // There is no conceivable case under the life of this reward, which we would want it to be overlayed
            StaticOverlay = 1, // static overlay
            ResizableOverlay = 2
        }

        public enum SocialNetwork
        {
            Facebook = 1,
            Twitter = 2
        }

    }
}

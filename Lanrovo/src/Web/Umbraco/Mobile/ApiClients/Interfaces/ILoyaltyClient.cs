/*
 * Declares the asynchronous loyalty-program operations: reward summaries, available and redeemed
 * rewards, redemption of plain, shippable and sweepstakes rewards, social-sharing points, and
 * points and redemption histories. Every call returns a Task of BaseResponse<T>. Some calls are
 * keyed by loyaltyId and others by customerId, so callers must pass the identifier each signature
 * names. Platform is aliased to the Mobile enum.
 */
using Lanrovo.Framework.Enums;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces
{
    public interface ILoyaltyClient
    {
        /// <summary>
        /// The two count arguments size the available-rewards list and the redeemed-rewards list
        /// separately within one summary.
        /// </summary>
        Task<BaseResponse<LoyaltySummaryMini>> Summaryv4Async(int loyaltyId, Platform platform, int availRewardsResultCount, int redeemRewardsResultCount);
        Task<BaseResponse<LoyaltyRewardMini>> AvailableRewardsMinified(int loyaltyId, Platform platform, int availRewardsResultCount);
        Task<BaseResponse<List<LoyaltyCustomerRewardMini>>> FeaturedRewardsMiniAsync(int loyaltyId, Platform platform, int resultCount);
        Task<BaseResponse<LoyaltyRewardMini>> RedeemedRewardsMinified(int loyaltyId, Platform platform, int redeemedRewardsResultCount);
        /// <summary>
        /// If theaterId is omitted, it arrives as -1.
        /// </summary>
        Task<BaseResponse<LoyaltyRedemptionResult>> RedeemRewardv2Async(int loyaltyId, int rewardId, int theaterId = -1);
        /// <summary>
        /// saveAddress travels with the shipping address, so the caller decides in the same request
        /// whether that address is kept.
        /// </summary>
        Task<BaseResponse<LoyaltyRedemptionResult>> RedeemShippableRewardAsync(int customerId, int rewardId, Address shippingAddress, bool saveAddress);
        Task<BaseResponse<LoyaltyRedemptionResult>> RedeemSweepstakesRewardAsync(int customerId, int rewardId, CustomerSweepstakesEntry customerSweepstakesEntry);
        Task<BaseResponse<LoyaltyAddPointsResult>> GetSocialSharingPoints(int loyaltyId, int rewardId, SocialNetwork socialNetwork);
        Task<BaseResponse<LoyaltyAddPointsResult>> AddSocialSharingPoints(int loyaltyId, int rewardId, SocialNetwork socialNetwork);
        Task<BaseResponse<LoyaltyCustomerReward>> GetLoyaltyCustomerReward(int customerId, int rewardId);
        Task<BaseResponse<List<LoyaltyRedemption>>> GetRewardRedemptionHistory(int loyaltyId, int rewardId);

        /// <summary>
        /// If the caller omits the last three arguments, the call is the same as passing skip 0,
        /// take 30 and orderDescending true. RedemptionHistory uses the same defaults.
        /// </summary>
        Task<BaseResponse<LoyaltyAccumulationHistory>> AccumulationHistory(int loyaltyId, int skip = 0, int take = 30, bool orderDescending = true);
        Task<BaseResponse<LoyaltyRedemptionHistory>> RedemptionHistory(int loyaltyId, int skip = 0, int take = 30, bool orderDescending = true);

        /// <summary>
        /// The points-history calls default to take 20, not the 30 used by the accumulation and
        /// redemption histories, so omitted arguments return pages of different sizes.
        /// </summary>
        Task<BaseResponse<PointsHistory>> GetPointsHistory(int customerId, int skip = 0, int take = 20, bool orderDescending = true);
        Task<BaseResponse<PointsSummary>> GetPointSummary(int customerId);

        Task<BaseResponse<PointsHistoryMini>> GetPointsHistoryMinified(int customerId, int skip = 0, int take = 20, bool orderDescending = true);
        Task<BaseResponse<LoyaltyRedemption>> GetCustomerLoyaltyRedemption(int customerId, int rewardId, int redemptionId);
        Task<BaseResponse<LoyaltyRewardInfo>> GetCustomerLoyaltyReward(int loyaltyId, int rewardId);
        Task<BaseResponse<PointsExpirationInfo>> GetPointExpirationInfo(int customerId);
        Task<BaseResponse<List<LoyaltyCustomerRewardMini>>> GetYourCouponRewardsMinified(int customerId, Platform platform);
        Task<BaseResponse<List<LoyaltyCustomerRewardMini>>> ProgressbarMinifiedRewards(int customerId, Platform platform);

        /// <summary>
        /// The flag is read-write, so any holder of the interface can change it between calls.
        /// </summary>
        bool UseCaching { get; set; }
    }
}

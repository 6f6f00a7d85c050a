/*
 * Maps each loyalty call of the mobile API onto one method. Each method formats its arguments into
 * a relative path and passes it, with GET or POST, to the inherited InvokeMethodAsync, which
 * returns the result wrapped in a BaseResponse of the named model. Two redemption calls instead
 * send a request object as the body to a fixed path. The constructor sets the base path and the
 * caching and last-changed switches on the inherited state, so each later call runs under them.
 * Path segments follow a fixed order that has to match the server's routes, and nothing here
 * checks the values.
 */
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
    /// <summary>
    /// Client for the loyalty endpoints under Base/Loyalty/. Platforms go into the path as their
    /// numbers and bools as "True" or "False".
    /// </summary>
    public class LoyaltyClient : AuthenticatedServiceClient, ILoyaltyClient
    {
        public LoyaltyClient()
        {
            // Each method's path is relative to this prefix, so a change here moves every call in
            // the class at once.
            ServiceUrl = "Base/Loyalty/";
            // Caching is looked up by the literal key "LoyaltyClient", so renaming the class
            // leaves the lookup unchanged.
            UseCaching = CheckCacheabilityHandler("LoyaltyClient");
            CompareAccountLastChanged = true;
        }

        public Task<BaseResponse<LoyaltySummaryMini>> Summaryv4Async(int loyaltyId, Platform platform, int availRewardsResultCount, int redeemRewardsResultCount)
        {
            // Example: loyaltyId 7, a platform whose value is 2, and counts 5 and 3 give
            // "Summaryv4/7/2/5/3". Swapping the two counts swaps what the server reads as
            // available and redeemed.
            return InvokeMethodAsync<LoyaltySummaryMini>(ServiceMethod.GET, $"Summaryv4/{loyaltyId}/{(int)platform}/{availRewardsResultCount}/{redeemRewardsResultCount}");
        }

        public Task<BaseResponse<LoyaltyRewardMini>> AvailableRewardsMinified(int loyaltyId, Platform platform, int availRewardsResultCount)
        {
            return InvokeMethodAsync<LoyaltyRewardMini>(ServiceMethod.GET, $"AvailableRewardsMinified/{loyaltyId}/{(int)platform}/{availRewardsResultCount}");
        }

        public Task<BaseResponse<List<LoyaltyCustomerRewardMini>>> FeaturedRewardsMiniAsync(int loyaltyId, Platform platform, int resultCount)
        {
            return InvokeMethodAsync<List<LoyaltyCustomerRewardMini>>(ServiceMethod.GET, $"FeaturedRewardsMini/{loyaltyId}/{(int)platform}/{resultCount}");
        }

        public Task<BaseResponse<LoyaltyRewardMini>> RedeemedRewardsMinified(int loyaltyId, Platform platform, int redeemedRewardsResultCount)
        {
            return InvokeMethodAsync<LoyaltyRewardMini>(ServiceMethod.GET, $"RedeemedRewardsMinified/{loyaltyId}/{(int)platform}/{redeemedRewardsResultCount}");
        }

        /// <summary>
        /// With no theater given, -1 goes into the path as text, so the call becomes e.g.
        /// "RedeemRewardv2/7/12/-1" rather than dropping the segment.
        /// </summary>
        public Task<BaseResponse<LoyaltyRedemptionResult>> RedeemRewardv2Async(int loyaltyId, int rewardId, int theaterId = -1)
        {
            return InvokeMethodAsync<LoyaltyRedemptionResult>(ServiceMethod.POST, $"RedeemRewardv2/{loyaltyId}/{rewardId}/{theaterId}");
        }

        public Task<BaseResponse<LoyaltyRedemptionResult>> RedeemShippableRewardAsync(int customerId, int rewardId, Address shippingAddress, bool saveAddress)
        {
            // An address or sweepstakes entry is an object that can't go into a path, so these
            // redemptions send their data in the body and keep a fixed path. They take a customer
            // id, not a loyalty id.
            var request = new RedeemShippableRewardRequest { CustomerId = customerId, RewardId = rewardId, ShippingAddress = shippingAddress, SaveShippingAddress = saveAddress };
            return InvokeMethodAsync<LoyaltyRedemptionResult>(ServiceMethod.POST, "RedeemShippableReward/", request);
        }

        public Task<BaseResponse<LoyaltyRedemptionResult>> RedeemSweepstakesRewardAsync(int customerId, int rewardId, CustomerSweepstakesEntry customerSweepstakesEntry)
        {
            var request = new RedeemSweepstakesRewardRequest { CustomerId = customerId, RewardId = rewardId, CustomerSweepstakesEntry = customerSweepstakesEntry };
            return InvokeMethodAsync<LoyaltyRedemptionResult>(ServiceMethod.POST, "RedeemSweepstakesReward/", request);
        }

        public Task<BaseResponse<LoyaltyAddPointsResult>> GetSocialSharingPoints(int loyaltyId, int rewardId, SocialNetwork socialNetwork)
        {
            // Unlike every other call, it passes an explicit null body and a further false
            // argument; what that flag changes is decided by InvokeMethodAsync in the base class.
            // AddSocialSharingPoints uses the same path shape with POST.
            return InvokeMethodAsync<LoyaltyAddPointsResult>(ServiceMethod.GET, $"GetSocialSharingPoints/{loyaltyId}/{rewardId}/{(int)socialNetwork}", null, false);
        }

        public Task<BaseResponse<LoyaltyAddPointsResult>> AddSocialSharingPoints(int loyaltyId, int rewardId, SocialNetwork socialNetwork)
        {
            return InvokeMethodAsync<LoyaltyAddPointsResult>(ServiceMethod.POST, $"AddSocialSharingPoints/{loyaltyId}/{rewardId}/{(int)socialNetwork}");
        }

        public Task<BaseResponse<LoyaltyCustomerReward>> GetLoyaltyCustomerReward(int customerId, int rewardId)
        {
            return InvokeMethodAsync<LoyaltyCustomerReward>(ServiceMethod.GET, $"GetLoyaltyCustomerReward/{customerId}/{rewardId}");
        }

        public Task<BaseResponse<List<LoyaltyRedemption>>> GetRewardRedemptionHistory(int loyaltyId, int rewardId)
        {
            return InvokeMethodAsync<List<LoyaltyRedemption>>(ServiceMethod.GET, $"GetRewardRedemptionHistory/{loyaltyId}/{rewardId}");
        }

        public Task<BaseResponse<LoyaltyAccumulationHistory>> AccumulationHistory(int loyaltyId, int skip = 0, int take = 30, bool orderDescending = true)
        {
            // Example: AccumulationHistory(7) requests "AccumulationHistory/7/0/30/True"; the next
            // page of 30 is skip 30, take 30.
            return InvokeMethodAsync<LoyaltyAccumulationHistory>(ServiceMethod.GET, $"AccumulationHistory/{loyaltyId}/{skip}/{take}/{orderDescending}");
        }

        public Task<BaseResponse<LoyaltyRedemptionHistory>> RedemptionHistory(int loyaltyId, int skip = 0, int take = 30, bool orderDescending = true)
        {
            return InvokeMethodAsync<LoyaltyRedemptionHistory>(ServiceMethod.GET, $"RedemptionHistory/{loyaltyId}/{skip}/{take}/{orderDescending}");
        }

        public Task<BaseResponse<PointsHistory>> GetPointsHistory(int customerId, int skip = 0, int take = 20, bool orderDescending = true)
        {
            // The points-history calls key on the customer id and default to pages of 20. The
            // loyalty history calls above key on the loyalty id and default to 30.
            return InvokeMethodAsync<PointsHistory>(ServiceMethod.GET, $"GetPointsHistory/{customerId}/{skip}/{take}/{orderDescending}");
        }

        public Task<BaseResponse<PointsSummary>> GetPointSummary(int customerId)
        {
            return InvokeMethodAsync<PointsSummary>(ServiceMethod.GET, $"GetPointSummary/{customerId}");
        }

        public Task<BaseResponse<PointsHistoryMini>> GetPointsHistoryMinified(int customerId, int skip = 0, int take = 20, bool orderDescending = true)
        {
            return InvokeMethodAsync<PointsHistoryMini>(ServiceMethod.GET, $"GetPointsHistoryMinified/{customerId}/{skip}/{take}/{orderDescending}");
        }

        public Task<BaseResponse<LoyaltyRedemption>> GetCustomerLoyaltyRedemption(int customerId, int rewardId, int redemptionId)
        {
            return InvokeMethodAsync<LoyaltyRedemption>(ServiceMethod.GET, $"GetCustomerLoyaltyRedemption/{customerId}/{rewardId}/{redemptionId}");
        }

        public Task<BaseResponse<LoyaltyRewardInfo>> GetCustomerLoyaltyReward(int loyaltyId, int rewardId)
        {
            return InvokeMethodAsync<LoyaltyRewardInfo>(ServiceMethod.GET, $"GetCustomerLoyaltyReward/{loyaltyId}/{rewardId}");
        }

        public Task<BaseResponse<PointsExpirationInfo>> GetPointExpirationInfo(int customerId)
        {
            return InvokeMethodAsync<PointsExpirationInfo>(ServiceMethod.GET, $"GetPointExpirationInfo/{customerId}");
        }

        public Task<BaseResponse<List<LoyaltyCustomerRewardMini>>> GetYourCouponRewardsMinified(int customerId, Platform platform)
        {
            // These two list calls take a customer id where the other platform-specific calls take
            // a loyalty id, so callers must not swap the two ids.
            return InvokeMethodAsync<List<LoyaltyCustomerRewardMini>>(ServiceMethod.GET, $"GetYourCouponRewardsMinified/{customerId}/{(int)platform}");
        }

        public Task<BaseResponse<List<LoyaltyCustomerRewardMini>>> ProgressbarMinifiedRewards(int customerId, Platform platform)
        {
            return InvokeMethodAsync<List<LoyaltyCustomerRewardMini>>(ServiceMethod.GET, $"ProgressbarMinifiedRewards/{customerId}/{(int)platform}");
        }
    }
}

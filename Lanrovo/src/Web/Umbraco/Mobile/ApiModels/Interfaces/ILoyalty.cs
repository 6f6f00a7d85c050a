using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces
{
    /// <summary>
    /// Access to perform loyalty functions such as accumulating points and redeeming rewards.
    /// </summary>
    public interface ILoyalty
    {
        /// <summary>
        /// Retrieve the summary loyalty information for the given customer.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier for the customer.</param>
        /// <param name="platform">Platform the method is being called from i.e. the website or the app.</param>
        /// <returns>BaseResponse<LoyaltySummary> containing the customer loyalty summary information.</returns>
        BaseResponse<LoyaltySummary> Summary(int customerId, Framework.Enums.Loyalty.PlatformsAvailable platform);

        /// <summary>
        /// Redeem the provided reward for the provided customer.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier for the customer.</param>
        /// <param name="rewardId">The unique CDA identifier for the Connections rewards item to redeem.</param>
        /// <param name="theaterId">The unique CDA theater identifier for the theater this purchase is being made at.</param>
        /// <param name="points">The number of points to redeem (This is only used for Open Bonus Point rewards).</param>
        /// <returns>BaseResponse<LoyaltyRedemption> containing the redemption information for the purchase.</returns>
        BaseResponse<LoyaltyRedemption> Redeem(int customerId, int rewardId, int? theaterId, int? points);

        /// <summary>
        /// recieve user account info to create a QR code that can earn point
        /// Created to address an issue where users could earn points by applying multiple discounts in a transaciton.
        /// This method only allows points to be earned for the transaction once and apply disscounts
        /// </summary>
        BaseResponse<LoyaltyRedemptionResult> Redeemv2(int customerId, int rewardId, int? theaterId);

        /// <summary>
        /// Accumulate points for the provided customer.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier for the customer.</param>
        /// <param name="theaterId">The unique CDA theater identifier for the theater this purchase is being made at.</param>
        /// <param name="employeeId">The unique CDA employee identifier for the employee who is assisting the purchase.</param>
        /// <param name="pennyTransId">The unique transaction identifier as provided by the point of sale system.</param>
        /// <param name="accumulationType">Item the accumuation points are for.</param>
        /// <param name="accumulationDetails">Details of the accumulation e.g. vista transaction information.</param>
        /// <param name="points">Number of points to accumulate.</param>
        /// <returns>BaseResponse<LoyaltyAddPointsResult> containing the new point balance for the customer.</returns>
        BaseResponse<LoyaltyAddPointsResult> Accumulate(int customerId, int? theaterId, int? employeeId, int? pennyTransId, AccumulationType accumulationType, string accumulationDetails, int points);

        /// <summary>
        /// Gets the detailed loyalty history of a specific Lanrovo customer.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier of the customer.</param>
        /// <returns>BaseResponse<LoyaltyHistory> object containing the loyalty history information associated with the customer.</returns>
        BaseResponse<LoyaltyHistory> History(int customerId);

        /// <summary>
        /// Enroll the provided customer in the Lanrovo Connections rewards program.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier for the customer.</param>
        /// <returns>BaseResponse<CustomerTokenModel> containing updated customer information indicating Connections member status.</returns>
        BaseResponse<CustomerTokenModel> Join(int customerId);

        /// <summary>
        /// Check the number of points for social sharing on a specified network for the Connections Social Sharing rewards program.
        /// All points earned calculation is contingent on Friday midnight (12am), Sunday 0ish to Sunday 5ish is a dead zone.
        /// </summary>
        /// <param name="loyaltyId">The unique CDA loyalty identifier for the customer.</param>
        /// <param name="rewardId">The unique CDA identifier for the Connections rewards item to redeem.</param>
        /// <param name="socialNetwork">SocialNetwork enumerator describing the social sharing destination for this trackback.</param>
        /// <returns>BaseResponse<LoyaltyAddPointsResult> containing the new point balance for the customer or if the timeframe does not award points.</returns>
        BaseResponse<LoyaltyAddPointsResult> GetSocialSharingPoints(int loyaltyId, int rewardId, SocialNetwork socialNetwork);

        /// <summary>
        /// Award points for social sharing on a specified network for the Connections Social Sharing rewards program.
        /// All points earned calculation is contingent on Friday midnight (12am), Sunday 0ish to Sunday 5ish is a dead zone.
        /// </summary>
        /// <param name="loyaltyId">The unique CDA loyalty identifier for the customer.</param>
        /// <param name="rewardId">The unique CDA identifier for the Connections rewards item to redeem.</param>
        /// <param name="socialNetwork">SocialNetwork enumerator describing the social sharing destination for this trackback.</param>
        /// <returns>BaseResponse<LoyaltyAddPointsResult> containing the new point balance for the customer or if the timeframe does not award points.</returns>
        BaseResponse<LoyaltyAddPointsResult> AddSocialSharingPoints(int loyaltyId, int rewardId, SocialNetwork socialNetwork);
    } // interface
}

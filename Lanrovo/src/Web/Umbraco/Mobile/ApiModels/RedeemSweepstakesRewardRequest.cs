/*
 * Requests a sweepstakes reward for a customer, carrying the entry details as a
 * CustomerSweepstakesEntry.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class RedeemSweepstakesRewardRequest
    {
        public int CustomerId { get; set; }
        public int RewardId { get; set; }
        public CustomerSweepstakesEntry CustomerSweepstakesEntry { get; set; }
    }
}

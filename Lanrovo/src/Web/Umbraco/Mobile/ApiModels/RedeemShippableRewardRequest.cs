/*
 * Requests redemption of a shippable reward for a customer, with the address to ship to and
 * whether to save it.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class RedeemShippableRewardRequest
    {
        public int CustomerId { get; set; }
        public int RewardId { get; set; }
        public bool SaveShippingAddress { get; set; }
        public Address ShippingAddress { get; set; }
        public int QuantityRedeemed { get; set; }

        /// <summary>
        /// Defaults QuantityRedeemed to 1, so a request built here with no quantity set redeems one
        /// unit.
        /// </summary>
        public RedeemShippableRewardRequest()
        {
            //To be used when redeeming rewards
            QuantityRedeemed = 1;
        }
    }
}

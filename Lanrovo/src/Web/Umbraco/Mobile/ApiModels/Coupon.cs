/*
 * Holds a coupon's title, decimal amount and promotion code.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Coupon
    {
        public string Title { get; set; }
        public decimal Amount { get; set; }
        public string PromoCode { get; set; }
    }
}

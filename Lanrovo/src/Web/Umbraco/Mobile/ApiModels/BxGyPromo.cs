/*
 * Holds the promotion code, description, title and call-to-action URL for one BxGy promotion.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class BxGyPromo
    {
        public string BxGyPromotionCode { get; set; }
        public string BxGyDescription { get; set; }
        public string BxGyTitle { get; set; }
        public string CTAUrl { get; set; }
    }
}

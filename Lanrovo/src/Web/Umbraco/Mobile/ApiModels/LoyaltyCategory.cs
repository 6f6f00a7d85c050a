/*
 * Names a loyalty category and gives its integer display order.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyCategory
    {
        public string Name { get; set; }

        public int DisplayOrder { get; set; }
    }
}

/*
 * Holds one tutorial entry's image URL, name and description.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyTutorialItem
    {
        public string ImageUrl { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}

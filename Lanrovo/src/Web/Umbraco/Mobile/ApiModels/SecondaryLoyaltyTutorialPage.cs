/*
 * Gives a secondary tutorial page a title and a single tutorial item.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SecondaryLoyaltyTutorialPage
    {
        public string Title { get; set; }

        public LoyaltyTutorialItem Item { get; set; }

    }
}

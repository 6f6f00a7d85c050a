/*
 * Gives the main tutorial page a title and a list of items that starts empty, where secondary
 * pages hold a single item.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MainLoyaltyTutorialPage
    {
        public string Title { get; set; }

        public List<LoyaltyTutorialItem> Items { get; set; }

        public MainLoyaltyTutorialPage()
        {
            Items = new List<LoyaltyTutorialItem>();
        }
    }
}

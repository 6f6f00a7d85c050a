/*
 * Builds a loyalty tutorial from one main page and a list of secondary pages; the constructor
 * creates an empty main page and an empty list.
 */
using System.Collections.Generic;


namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyTutorial
    {
        public MainLoyaltyTutorialPage MainPage { get; set; }

        public List<SecondaryLoyaltyTutorialPage> RemainingPages { get; set; }

        public LoyaltyTutorial()
        {
            MainPage = new MainLoyaltyTutorialPage();
            RemainingPages = new List<SecondaryLoyaltyTutorialPage>();
        }
    }
}

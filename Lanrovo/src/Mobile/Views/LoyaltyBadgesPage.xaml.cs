/*
 * Web-view page for LoyaltyBadgesViewModel that adds nothing to its base class.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class LoyaltyBadgesPage : TalvabexWebViewPage<LoyaltyBadgesViewModel>
    {
        public LoyaltyBadgesPage()
        {
        }
    }
}

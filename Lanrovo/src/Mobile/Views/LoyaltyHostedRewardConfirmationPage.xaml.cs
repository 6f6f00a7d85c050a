/*
 * Code-behind for a page typed to LoyaltyHostedRewardConfirmationViewModel; its constructor only
 * loads the XAML-defined layout.
 */
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public partial class LoyaltyHostedRewardConfirmationPage : TalvabexContentPage<LoyaltyHostedRewardConfirmationViewModel>
    {
        public LoyaltyHostedRewardConfirmationPage()
        {
            InitializeComponent();
        }
    }
}

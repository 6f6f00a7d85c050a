/*
 * Page class whose only code loads its XAML; behavior comes from TalvabexContentPage.
 */
namespace Lanrovo.Mobile.Views
{
    public partial class LoyaltyUnlockDirectionsPage : TalvabexContentPage<Lanrovo.Mobile.ViewModels.LoyaltyUnlockDirectionsViewModel>
    {
        public LoyaltyUnlockDirectionsPage()
        {
            // Builds the controls declared in the matching XAML file.
            InitializeComponent();
        }
    }
}

/*
 * Page bound to AgreementViewModel that blocks leaving through the hardware back button.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public partial class AgreementPage : TalvabexContentPage<AgreementViewModel>
    {
        public AgreementPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, which cancels the default back
            // navigation.
            return true;
        }
    }
}

/*
 * Code-behind for a page typed to its view model through the generic base page.
 */
namespace Lanrovo.Mobile.Views
{
    public partial class LoyaltyAgeVerificationPage : global::Lanrovo.Mobile.CustomElements.TalvabexContentPage<global::Lanrovo.Mobile.ViewModels.LoyaltyAgeVerificationViewModel>
    {
        public LoyaltyAgeVerificationPage()
        {
            // Builds the XAML-declared elements; code touching them must run after this call.
            InitializeComponent();
        }
    }
}

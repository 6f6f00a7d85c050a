/*
 * Declares a content page typed to the resume-membership welcome-back view model, whose
 * constructor only initializes its components.
 */
namespace Lanrovo.Mobile.Views
{
    public partial class ResumeMembershipWelcomeBackPage : global::Lanrovo.Mobile.Views.TalvabexContentPage<global::Lanrovo.Mobile.ViewModels.ResumeMembershipWelcomeBackViewModel> {
        
        public ResumeMembershipWelcomeBackPage() {
            this.InitializeComponent();
        }
    }
}

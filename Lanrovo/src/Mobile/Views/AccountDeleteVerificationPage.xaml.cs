/*
 * Hands a view model to a page and, when the hardware back button is pressed, runs the view
 * model's close-modal command before the default back handling.
 */
namespace Lanrovo.Mobile.Views {
    public partial class AccountDeleteVerificationPage : Lanrovo.Mobile.Views.TalvabexContentPage<Lanrovo.Mobile.ViewModels.AccountDeleteVerificationViewModel> {
        public AccountDeleteVerificationPage(Lanrovo.Mobile.ViewModels.AccountDeleteVerificationViewModel vm) {
            InitializeComponent();
            BindingContext = vm;
        }
        protected override bool OnBackButtonPressed() {
            var viewModel = BindingContext as global::Lanrovo.Mobile.ViewModels.AccountDeleteVerificationViewModel;
            if (ViewModel == null) {
                return base.OnBackButtonPressed();
            }
            // The command is passed no parameter.
            viewModel.CloseModalCommand.Execute(null);
            // The base result is still returned, so back navigation behaves as it would without
            // the command.
            return base.OnBackButtonPressed();
        }
    }
}

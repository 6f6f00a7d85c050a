/*
 * Welcome-back screen shown after a resumed membership. Prepare takes a Benefits instance, and
 * Initialize copies its titles into a bindable collection. The texts use the customer's program
 * display name. The single command closes the screen and switches to the Home tab.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class ResumeMembershipWelcomeBackViewModel : TalvabexViewModel<ResumeMembershipWelcomeBackViewModel.Parameters>
    {

        private Benefits _benefits;

        public ResumeMembershipWelcomeBackViewModel()
        {
            // The command is created in the constructor, so it exists before any view binds to it.
            ChooseYourMovieCommand = SetupAsyncCommand(ChooseYourMovie, canCreateOwnNetworkOperation: false);
        }

        public override void Prepare(Parameters parameter)
        {
            _benefits = parameter.Benefits;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The collection copies the titles once, so later changes to the Benefits object are
            // not shown. A null _benefits, left by a null parameter, throws here.
            BenefitsItems = new(_benefits.CurrentSubscriptionBenefits);
            MakeThreadSafe(BenefitsItems);
            // The private setter does not notify, so the change is raised by hand.
            RaisePropertyChanged(nameof(BenefitsItems));
        }

        public string WelcomeTitle => $"Welcome back to {this.CustomerProgramDisplayName}!";
        public string EmailConfirmationText => "An email confirmation has been sent to the email associated with this account.";
        public string BenefitsTitle => $"As a {this.CustomerProgramDisplayName} member, you get these benefits:";
        public ObservableCollection<string> BenefitsItems { get; private set; }
 
        public ICommand ChooseYourMovieCommand { get; }
        async Task ChooseYourMovie()
        {
            // The screen is closed first, then the main page moves to the Home tab.
            await Close();
            SetActiveTab(MainPageTab.Home);
        }

        public class Parameters 
        {
            public Parameters(Benefits benefits)
            {
                Benefits = benefits;
            }
            public Benefits Benefits { get; }
        }
    }
}

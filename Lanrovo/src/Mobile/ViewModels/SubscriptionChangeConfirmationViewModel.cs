/*
 * Takes the membership action and the confirmation JSON in Prepare and deserializes the JSON with
 * Newtonsoft. It exposes the welcome, benefits and credits text from the result. Reactivation
 * changes the welcome title, and the only command closes the screen.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;
using MembershipAction = Lanrovo.Framework.Enums.Subscriptions.Action;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Welcome screen after a membership upgrade or reactivation; the service's
    /// ChangeMembershipConfirmation comes as JSON.
    /// </summary>
    public partial class SubscriptionChangeConfirmationViewModel : SubscriptionsBaseViewModel, ITalvabexViewModel<SubscriptionChangeConfirmationViewModel.Parameters>, ICloseOnSignOut
    {
        private ChangeMembershipConfirmation _confirmation;
        private MembershipAction _action;

        public SubscriptionChangeConfirmationViewModel()
        {
            Title = ProgramName;
            AutoTrackTealiumPageView = true;
        }

        /// <summary>
        /// Only Reactivate gets "Welcome back"; every other action, including the default Upgrade,
        /// gets the plain welcome.
        /// </summary>
        public string WelcomeTitle => _action == MembershipAction.Reactivate
            ? $"Welcome back to {CustomerProgramDisplayName}!"
            : $"Welcome to {CustomerProgramDisplayName}!";
        public string WelcomeDescription => "An email confirmation has been sent to the email associated with this account.";
        public string BenefitsTitle => "Your Benefits";
        public string BenefitsDescription => _confirmation?.BenefitsText;
        public string CreditsTitle => "Your Credits";
        public string CreditsDescription => _confirmation?.CreditsText;

        public void Prepare(Parameters parameter)
        {
            // A missing parameter is treated as an upgrade.
            _action = parameter?.Action ?? MembershipAction.Upgrade;
            // With no JSON the confirmation stays null, so the benefits and credits descriptions
            // are null.
            _confirmation = string.IsNullOrEmpty(parameter?.ConfirmationJson)
                ? null
                : JsonConvert.DeserializeObject<ChangeMembershipConfirmation>(parameter.ConfirmationJson);
        }

        [RelayCommand]
        private Task BackToSubscriptionsMain() => Close();

        public class Parameters
        {
            public string ConfirmationJson { get; set; }
            public MembershipAction Action { get; set; }
        }
    }
}

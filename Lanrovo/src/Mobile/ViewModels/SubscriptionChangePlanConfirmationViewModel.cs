/*
 * Deserializes the plan change result from JSON in Prepare and exposes its header and text. A
 * default header is used when none came, and Done closes the screen.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Shows the result of a plan change, handed over as the service's ChangePlanConfirmation in
    /// JSON.
    /// </summary>
    public partial class SubscriptionChangePlanConfirmationViewModel : TalvabexViewModel<SubscriptionChangePlanConfirmationViewModel.Parameters>, ICloseOnSignOut
    {
        private ChangePlanConfirmation _confirmation;

        public SubscriptionChangePlanConfirmationViewModel()
        {
            Title = "Plan Change";
            AutoTrackTealiumPageView = true;
        }

        /// <summary>
        /// The default header is used when no JSON was given or the header in it is null.
        /// </summary>
        public string ChangeHeader => _confirmation?.ChangePlanConfirmationHeader ?? "Your plan has changed";
        public string ChangeDescription => _confirmation?.ChangePlanConfirmationText;
        public string CTA_Text => "Done";

        public override void Prepare(Parameters parameter)
        {
            // An empty or missing JSON leaves the confirmation null, so the description is null
            // and the header falls back to its default.
            _confirmation = string.IsNullOrEmpty(parameter?.ConfirmationJson)
                ? null
                : JsonConvert.DeserializeObject<ChangePlanConfirmation>(parameter.ConfirmationJson);
        }

        [RelayCommand]
        private Task BackToSubscriptionsMain() => Close();

        public class Parameters
        {
            public string ConfirmationJson { get; set; }
        }
    }
}

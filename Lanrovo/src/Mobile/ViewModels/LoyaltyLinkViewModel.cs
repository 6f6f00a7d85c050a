/*
 * Loyalty link screen built on the shared confirm view model. Prepare deserializes the JSON reward
 * from its Parameters and sets the title. Initialize records the screen view and then loads share
 * points through the base GetSharePoints. The static Show helper lets another view model open this
 * screen.
 */
using System;
using System.Threading.Tasks;
using Lanrovo.Mobile.Services;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LoyaltyLinkViewModel : LoyaltyConfirmViewModel, ITalvabexViewModel<LoyaltyLinkViewModel.Parameters>
    {
        public LoyaltyLinkViewModel() : base()
        {
            this.AutoTrackTealiumPageView = true;
        }

        public class Parameters
        {
            public string Reward { get; set; }
            public string InvokedFrom { get; set; }
        }

        public void Prepare(Parameters parameters)
        {
            if (parameters != null)
            {
                // The JSON arrives in the Reward property here, where the hosted-reward screens
                // use CustomerReward.
                this.CustomerReward = JsonConvert.DeserializeObject<Lanrovo.Web.Umbraco.Mobile.ApiModels.LoyaltyCustomerReward>(parameters.Reward);
                this.InvokedFrom = parameters.InvokedFrom;
            }
            this.Title = CustomerReward?.Name ?? "Reward";
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltyLink);
            // Share points are fetched only after base initialization completes.
            await GetSharePoints();
        }

        public static async Task Show(TalvabexViewModel viewModel, LoyaltyLinkViewModel.Parameters parameters)
        {
            // Navigation runs on the caller's view model, so callers do not need an instance of
            // this class.
            await viewModel.Navigate<LoyaltyLinkViewModel, LoyaltyLinkViewModel.Parameters>(parameters, true);
        }
    }
}

/*
 * Confirmation screen for a hosted reward. Prepare turns the reward, passed as a JSON string, into
 * a LoyaltyCustomerReward and takes the title from its name. The PlayBingo command serializes that
 * reward back to JSON and navigates to the hosted-reward web view with the same invoked-from
 * label.
 */
using System;
using System.Threading.Tasks;
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LoyaltyHostedRewardConfirmationViewModel : LoyaltyConfirmViewModel, ITalvabexViewModel<LoyaltyHostedRewardConfirmationViewModel.Parameters>
    {
        /// <summary>
        /// Hides the base member; it is false when there is no reward or when its instructions are
        /// null or empty.
        /// </summary>
        public new bool ShouldShowInstructions => CustomerReward is null
            ? false
            : !String.IsNullOrEmpty(CustomerReward.RedemptionInstructions);

        /// <summary>
        /// The M/d/yyyy pattern writes month and day without leading zeros after the word
        /// "Expires".
        /// </summary>
        public string ExpiresCaptionFormat2 => "Expires " + CustomerReward.ExpirationDate.ToString("M/d/yyyy");

        public new string ExpiresCaption => base.ExpiresCaption;

        public LoyaltyHostedRewardConfirmationViewModel() : base()
        {
            this.AutoTrackTealiumPageView = true;
        }

        public class Parameters
        {
            public string CustomerReward { get; set; }
            public string InvokedFrom { get; set; }
        }

        public void Prepare(Parameters parameters)
        {
            if (parameters != null)
            {
                this.CustomerReward = JsonConvert.DeserializeObject<Lanrovo.Web.Umbraco.Mobile.ApiModels.LoyaltyCustomerReward>(parameters.CustomerReward);
                this.InvokedFrom = parameters.InvokedFrom;
            }
            // Falls back to "Reward" when no parameters arrive or the JSON yields no reward.
            this.Title = CustomerReward?.Name ?? "Reward";
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltyBingoConfirm);
        }

        [RelayCommand]
        private async Task PlayBingo()
        {
            // The reward travels as a JSON string because the web view's Parameters hold only
            // strings.
            await Navigate<LoyaltyHostedRewardWebviewViewModel, LoyaltyHostedRewardWebviewViewModel.Parameters>(new LoyaltyHostedRewardWebviewViewModel.Parameters { CustomerReward = JsonConvert.SerializeObject(CustomerReward), InvokedFrom = InvokedFrom });
        }
    }
}

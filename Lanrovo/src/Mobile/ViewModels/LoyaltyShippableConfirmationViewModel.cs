/*
 * Shows the confirmation for a shippable loyalty reward: the reward's title, its redemption
 * instructions and the shipping address used for the redemption. Prepare accepts either a JSON
 * redemption or a JSON customer reward. Initialize then looks up the redemption in the reward's
 * history only when Prepare did not supply one, and finally loads share points. Whenever
 * Redemption changes, FormattedShippingAddress is notified too, so the address text refreshes
 * after the lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LoyaltyShippableConfirmationViewModel : LoyaltyConfirmViewModel, ITalvabexViewModel<LoyaltyShippableConfirmationViewModel.Parameters>, ICloseOnSignOut
    {
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(FormattedShippingAddress))]
        private LoyaltyRedemption _redemption;

        /// <summary>
        /// Redemption and CustomerReward carry JSON text that Prepare deserializes.
        /// </summary>
        public new class Parameters
        {
            public bool RedeemCompletion { get; set; }
            public string CustomerReward { get; set; }
            public string Redemption { get; set; }
            public string InvokedFrom { get; set; }
        }

        public string FormattedShippingAddress
        {
            get
            {
                // With no redemption or no address yet, an empty string is shown instead of
                // throwing.
                if (Redemption == null || Redemption.ShippingAddress == null)
                {
                    return string.Empty;
                }

                string address2 = string.IsNullOrWhiteSpace(Redemption.ShippingAddress.AddressLine2)
                                  ? "" : Redemption.ShippingAddress.AddressLine2 + "\n";
                return Redemption.ShippingAddress.Name + "\n" +
                       Redemption.ShippingAddress.AddressLine1 + "\n" +
                       address2 +
                       $"{Redemption.ShippingAddress.City}, {Redemption.ShippingAddress.State}  {Redemption.ShippingAddress.Zip}";
            }
        }

        public bool ShouldShowInstructions
        {
            get
            {
                if (CustomerReward == null)
                {
                    return false;
                }
                // Instructions show only when a reward is present and its text is non-empty.
                return !string.IsNullOrEmpty(CustomerReward.RedemptionInstructions);
            }
        }

        private readonly ILoyaltyClient _loyaltyClient;

        public LoyaltyShippableConfirmationViewModel(ILoyaltyClient loyaltyClient)
        {
            _loyaltyClient = loyaltyClient;
            AutoTrackTealiumPageView = true;
        }

        public void Prepare(Parameters parameters)
        {
            if (parameters != null)
            {
                InvokedFrom = parameters.InvokedFrom;

                // A non-empty redemption takes precedence, and its embedded reward becomes
                // CustomerReward, so the CustomerReward parameter is then ignored.
                if (!string.IsNullOrEmpty(parameters.Redemption))
                {
                    Redemption = JsonConvert.DeserializeObject<LoyaltyRedemption>(parameters.Redemption);
                    CustomerReward = Redemption.Reward;
                }
                else
                {
                    CustomerReward = JsonConvert.DeserializeObject<LoyaltyCustomerReward>(parameters.CustomerReward);
                }
            }

            // The title falls back to "Reward" when parameters were null or no reward was
            // deserialized.
            Title = CustomerReward?.Name ?? "Reward";
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltyShippableConfirm);

            // The history lookup is needed only when Prepare received just a customer reward.
            if (Redemption == null)
            {
                await LoadData();
            }
            await GetSharePoints();
        }

        private async Task LoadData()
        {
            this.IsBusy = true;
            ShowProgress();

            try
            {
                // The first history entry whose reward DateRedeemed equals this reward's is kept;
                // if none match, Redemption stays null and the address is empty.
                BaseResponse<List<LoyaltyRedemption>> history = await _loyaltyClient.GetRewardRedemptionHistory(
                    Account.Instance.Customer.Id, CustomerReward.Id);

                // after we redeem a reward, we need to manually look up the redemption to find
                // the shipping address from the address the customer provided
                Redemption = history.Data.FirstOrDefault(x => x.Reward.DateRedeemed == CustomerReward.DateRedeemed);
            }
            catch (Exception ex)
            {
                // A failed lookup shows an alert, and finally still clears the busy state and
                // progress.
                HandleException(ex, "Error Loading Summary", false, TalvabexViewModel.HandleExceptionType.ShowAlert);
            }
            finally
            {
                IsBusy = false;
                DismissProgress();
            }
        }

        /// <summary>
        /// The sender and the result are not inspected.
        /// </summary>
        private void Reward_Redeemed(object sender, LoyaltyRedemptionResult e)
        {
            Close();
        }
    }
}

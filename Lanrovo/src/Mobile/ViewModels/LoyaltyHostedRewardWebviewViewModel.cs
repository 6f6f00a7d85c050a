/*
 * Web view screen that opens a hosted reward's link. Prepare deserializes the JSON reward passed
 * from the confirmation screen, keeps the invoked-from label, and stores the reward's link as the
 * page address that WebViewUrl exposes to the base web view.
 */
using System;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LoyaltyHostedRewardWebviewViewModel : TalvabexWebViewModel<LoyaltyHostedRewardWebviewViewModel.Parameters>
    {
        public string HostedRewardUrl { get; protected set; }
        /// <summary>
        /// Backed by HostedRewardUrl; a set also raises a change for the headers so bindings read
        /// them again along with the new address.
        /// </summary>
        public override string WebViewUrl
        {
            get => this.HostedRewardUrl;
            set
            {
                this.HostedRewardUrl = value;
                this.RaisePropertyChanged(nameof(WebViewUrl));
                this.RaisePropertyChanged(nameof(WebViewHttpHeaders));
            }
        }

        [ObservableProperty] string _invokedFrom;
        [ObservableProperty] LoyaltyCustomerReward _customerReward;

        public LoyaltyHostedRewardWebviewViewModel()
        {
        }

        public class Parameters
        {
            public string CustomerReward { get; set; }
            public string InvokedFrom { get; set; }
        }

        public override void Prepare(Parameters parameters)
        {
            if (parameters != null)
            {
                this.CustomerReward = JsonConvert.DeserializeObject<LoyaltyCustomerReward>(parameters.CustomerReward);
                this.InvokedFrom = parameters.InvokedFrom;
                // The parameters must carry a non-null reward, because LinkUrl is read here
                // without a null check.
                this.HostedRewardUrl = AddUserInfo(this.CustomerReward.LinkUrl);
            }
            // Uses the same title fallback as the confirmation screen.
            this.Title = CustomerReward?.Name ?? "Reward";
        }

        private String AddUserInfo(string linkUrl)
        {
            return linkUrl;
        }
    }
}

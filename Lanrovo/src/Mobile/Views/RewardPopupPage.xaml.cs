/*
 * A popup page bound to a reward view model; tapping its button closes the popup, then asks the
 * view model to show its reward, passing on the caller-supplied origin string.
 */
using System;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Mopups.Pages;
using Mopups.Services;

namespace Lanrovo.Mobile.Views
{
    public partial class RewardPopupPage : PopupPage
    {
        private readonly RewardPopupViewModel _rewardVm;
        /// <summary>
        /// Stored only to be passed unchanged to ShowCustomerReward.
        /// </summary>
        private readonly string _invokedFrom;

        public RewardPopupPage(RewardPopupViewModel rewardVm, string invokedFrom)
        {
            InitializeComponent();
            _rewardVm = rewardVm;
            _invokedFrom = invokedFrom;
            BindingContext = _rewardVm;
        }

        private async void OnButtonTapped(object sender, EventArgs e)
        {
            // The reward call starts only after this pop completes.
            await MopupService.Instance.PopAsync(true);

            // With a null view model, a tap just closes the popup.
            if (_rewardVm != null)
            {
                await _rewardVm.ShowCustomerReward(_rewardVm.Reward, _invokedFrom, false);
            }
        }
    }
}

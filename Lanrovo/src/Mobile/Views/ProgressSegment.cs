/*
 * Groups one progress bar with an integer range, a reward and two reward images into a plain
 * settable record with no logic.
 */
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public class ProgressSegment
    {
        public ProgressBar  ProgressBar { get; set; }
        /// <summary>
        /// Nothing here checks LowValue against HighValue, so any pair of ints is accepted.
        /// </summary>
        public int LowValue { get; set; }
        public int HighValue { get; set; }
        public Image RewardImageOff { get; set; }
        public Image RewardImageOn { get; set; }
        public LoyaltyCustomerRewardMini Reward { get; set; }
        public bool IsMileStoneSegment { get; set; }
    }
}

/*
 * Holds the content and viewing record for one flash card: its animation, title and message, the
 * app version that triggers it after an upgrade, and the start and end times from which the
 * viewing duration is computed.
 */
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using SkiaSharp.Extended.UI.Controls;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class FlashCardViewModel : TalvabexViewModel
    {
        public SKLottieImageSource AnimationFileName { get; set; }
        public Color AnimationBackgroundColor { get; set; }
        public FlashCardViewType ViewType { get; set; }
        public string FlashCardTitle { get; set; }
        public string FlashCardMessage { get; set; }

        public Version AppUpgradeVersionDisplayed { get; set; }

        [ObservableProperty]
        private bool isPlaying;

        public DateTime? ViewedStartTime { get; set; }

        public DateTime? ViewedEndTime { get; set; }

        /// <summary>
        /// Both times must be set, otherwise the result is null; the difference is truncated to
        /// whole milliseconds, so 1.5005 seconds gives 1500.
        /// </summary>
        public int? TimeSpentViewingInMs
        {
            get
            {
                int? timeSpent = null;

                if (ViewedStartTime != null && ViewedEndTime != null)
                {
                    var timeSpentObj = ViewedEndTime.Value.Subtract(ViewedStartTime.Value);
                    timeSpent = (int)timeSpentObj.TotalMilliseconds;
                }
                return timeSpent;
            }
        }

        public bool CardViewed { get; set; }
        public string CurrentAppVersion { get; set; }

        public FlashCardViewModel() : base()
        {
        }

        /// <summary>
        /// True only when the card's version is strictly newer than the last launched version: 2.1
        /// against 2.0 shows the card, and 2.0 against 2.0 does not.
        /// </summary>
        public bool ShouldShowOnAppUpgrade(Version lastAppLaunchedVersion)
        {
            bool return_value = false;

            if (AppUpgradeVersionDisplayed > lastAppLaunchedVersion)
            {
                return_value = true;
            }
            return return_value;
        }
    }
}

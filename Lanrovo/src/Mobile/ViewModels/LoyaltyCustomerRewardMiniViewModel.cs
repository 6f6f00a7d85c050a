/*
 * Wraps a LoyaltyCustomerRewardMini for display in reward lists, exposing pass-through fields and
 * derived captions. IsPrimary picks the large or small landscape image and the long or short
 * expiry prefix. SelectedMode decides whether the second line shows the point cost or the expiry
 * date. A generated command opens the reward details only for signed-in customers.
 * GenerateCouponQRCode picks the text to encode in the coupon's QR code.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using SkiaSharp.Extended.UI.Controls;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LoyaltyCustomerRewardMiniViewModel : TalvabexViewModel
    {
        /// <summary>
        /// The generator creates a LottieImage property from this field. Because the field is
        /// public, assigning it directly bypasses the change notification.
        /// </summary>
        [ObservableProperty]
        public SKLottieImageSource lottieImage = new SKFileLottieImageSource
        {
            File = "Banners/red_lanrovo.json"
        };

        /// <summary>
        /// Changing Reward notifies only the generated Reward property, so the pass-through and
        /// caption properties below are not refreshed with it.
        /// </summary>
        [ObservableProperty]
        private LoyaltyCustomerRewardMini _reward;
        /// <summary>
        /// These pass-throughs throw if Reward is null.
        /// </summary>
        public int Id { get { return Reward.Id; } }
        public string Name { get { return Reward.Name; } }
        public string OnlineCode { get { return Reward.OnlineCode; } }
        public DateTime ExpirationDate { get { return Reward.ExpirationDate; } }

        public string RedemptionInstructions { get { return Reward.RedemptionInstructions; } }

        public bool IsSignedIn { get { return Account.Instance.IsLoggedIn; } }

        public bool IsLocked
        {
            get
            {
                return Reward.IsUnlockable && !Reward.HasBeenUnlocked && !Reward.HasBeenRedeemed;
            }
        }

        public bool ShowLocked
        {
            get
            {
                return IsLocked && !ShowOutOfQuantity;
            }
        }

        public bool ShowOutOfQuantity
        {
            get
            {
                // Unlike the detail view models, this check has no end-date test, so an
                // out-of-quantity reward shows the badge even after its end date.
                return Reward.IsOutOfQuantity && !Reward.HasBeenRedeemed;
            }
        }

        public string OutOfQuantityCaption
        {
            get
            {
                if (!ShowOutOfQuantity)
                { return string.Empty; }

                if (Reward.OutOfQuantityStatus == OutOfQuantityStatus.SoldOut)
                {
                    return "Sold Out";
                }
                else if (Reward.OutOfQuantityStatus == OutOfQuantityStatus.TemporarilyOutofStock)
                {
                    return "Temporarily \nOut Of Stock";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public Mode SelectedMode { get; set; }

        public bool IsPrimary { get; set; }

        public string RewardImageUrl
        {
            get
            {
                // The small image is used unless the item is primary.
                return !IsPrimary ? Reward.ImageUrlLandscapeSmall : Reward.ImageUrlLandscapeLarge;
            }
        }

        public string DisplayLine1
        {
            get
            {
                return Reward.Name.TrimStart();
            }
        }

        public string DisplayLine2
        {
            get
            {
                if (!IsSignedIn) { return string.Empty; }

                // Outside redeemed mode the line shows the cost. For example, 0 gives "FREE", 1
                // gives "1 Point" and 250 gives "250 Points".
                if (SelectedMode != Mode.RedeemedRewards)
                {
                    if (Reward.RequiredPoints == 0)
                    {
                        return "FREE";
                    }
                    else
                    {
                        return $"{Reward.RequiredPoints} Point{(Reward.RequiredPoints > 1 ? "s" : string.Empty)}";
                    }
                }
                else if (Reward.ExpirationDate > DateTime.MinValue)
                {
                    // In redeemed mode a set expiration date shows as "Exp" for secondary items or
                    // "Expires" for the primary item, followed by the date in M/d/yyyy form.
                    return !IsPrimary ? "Exp " + Reward.ExpirationDate.ToString("M/d/yyyy") : "Expires " + Reward.ExpirationDate.ToString("M/d/yyyy");
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Defaults to a secondary item in available-rewards mode.
        /// </summary>
        public LoyaltyCustomerRewardMiniViewModel(LoyaltyCustomerRewardMini reward, bool isPrimary = false, Mode mode = Mode.AvailableRewards)
        {
            Reward = reward;
            IsPrimary = isPrimary;
            SelectedMode = mode;
        }

        #region Commands

        /// <summary>
        /// The toolkit generates NavigateToRewardCommand from this method. Its parameter is passed
        /// through to ShowCustomerReward, and any exception is only logged.
        /// </summary>
        [RelayCommand]
        private async Task NavigateToReward(string invokedFrom)
        {
            try
            {
                if (!Account.Instance.IsLoggedIn)
                {
                    ShowAlert("Please Sign In", "Please sign in or create an account to view reward details.");
                }
                else
                {
                    if (Reward != null) { await ShowCustomerReward(Reward, invokedFrom); }
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Returns null when there is no reward or its online code is blank. Otherwise a non-empty
        /// PrefixOnlineCode is used in preference to the plain online code.
        /// </summary>
        public string GenerateCouponQRCode()
        {
            if (Reward == null || string.IsNullOrWhiteSpace(Reward.OnlineCode)) { return null; }

            if (!string.IsNullOrEmpty(Reward.PrefixOnlineCode))
            {
                return Reward.PrefixOnlineCode;
            }

            return Reward.OnlineCode;
        }
    }
}

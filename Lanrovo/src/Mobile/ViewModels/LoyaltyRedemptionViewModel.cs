/*
 * Exposes a LoyaltyRedemption and its reward as display-ready values such as names, image, points
 * and date captions. Replacing Redemption raises change notification for every property, because
 * all of them derive from it.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class LoyaltyRedemptionViewModel : TalvabexViewModel
    {
        LoyaltyRedemption _redemption;

        public LoyaltyRedemptionViewModel()
        {
        }

        public LoyaltyRedemption Redemption
        {
            get
            {
                return _redemption;
            }
            set
            {
                _redemption = value;
                // One notification for all properties is needed because every caption below is
                // computed from this value and has no backing field of its own.
                this.RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// The Loyalty Reward that was redeemed.
        /// </summary>
        public LoyaltyCustomerReward? Reward => Redemption?.Reward;

        public int Id => Redemption.Id;
        public int? RewardId => Reward?.Id;
        public string RewardName => Reward != null ? Reward.Name : string.Empty;
        public string RewardDescription => Reward != null ? Reward.Description : string.Empty;
        public string ImageUrl => Reward != null ? Reward.ImageUrl : string.Empty;
        public int Points => Redemption?.Points ?? 0;

        public string PointsCaption
        {
            get
            {
                if (Reward == null)
                    return string.Empty;

                if (Reward.RequiredPoints == 0)
                    return "FREE";

                // A reward needing 0 points shows "FREE", 1 shows "1 Point", and 2500 shows "2,500
                // Points".
                return $"{Reward.RequiredPoints:#,##0}{(Reward.RequiredPoints == 1 ? " Point" : " Points")}";
            }
        }

        /// <summary>
        /// Both dates use the "MMM d, yyyy" format and fall back to an empty string when the
        /// redemption or its reward is null.
        /// </summary>
        public string RedeemedDateCaption => Redemption?.Date.ToString("MMM d, yyyy") ?? string.Empty;

        public string ExpirationDateCaption => Reward?.ExpirationDate.ToString("MMM d, yyyy") ?? string.Empty;
    }
}

/*
 * Adds age-check and price wording on top of the redeem screen, all read from the inherited
 * CustomerReward.
 */
namespace Lanrovo.Mobile.ViewModels
{
    public class LoyaltyAgeVerificationViewModel : LoyaltyRedeemViewModel
    {
        #region Constructors

        public LoyaltyAgeVerificationViewModel()
        {
            Title = "Age Verification";
        }

        #endregion

        #region Properties

        public string AgeVerificationDescription
        {
            // For a reward that is not age-restricted, both age texts are empty strings.
            get { return CustomerReward.IsAgeRestricted ? $"This reward is restricted to members {CustomerReward.MinimumAge} years of age or older. Please confirm your age." : string.Empty; }
        }

        public string CheckboxLabel
        {
            get { return CustomerReward.IsAgeRestricted ? $"I'm {CustomerReward.MinimumAge} years of age or older." : string.Empty; }
        }

        public string RedeemPointsPhrase
        {
            // A required point count of zero or less is shown as "FREE".
            get { return CustomerReward.RequiredPoints > 0 ? $"Redeem for {CustomerReward.RequiredPoints} Points" : "FREE"; }
        }

        #endregion
    }
}

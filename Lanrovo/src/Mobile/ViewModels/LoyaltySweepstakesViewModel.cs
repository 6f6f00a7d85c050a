using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Sweepstakes entry form: the member's name, phone and email, checked here and then reviewed on
/// the review screen, which submits the entry.
/// </summary>
public partial class LoyaltySweepstakesViewModel : LoyaltyCustomerRewardBaseViewModel<LoyaltySweepstakesViewModel.Parameters>, ICloseOnSignOut
{
    public LoyaltySweepstakesViewModel()
    {
        Title = "Sweepstakes Entry";
    }

    public ValidatableObject<string> FirstName { get; } = new();
    public ValidatableObject<string> LastName { get; } = new();
    public ValidatableObject<string> PhoneNumber { get; } = new();
    public ValidatableObject<string> Email { get; } = new();

    public string RedeemLabel => CustomerReward == null ? string.Empty : "Enter for " + PointsCaption;

    /// <summary>
    /// The form starts with the signed-in member's profile.
    /// </summary>
    public override void Prepare(Parameters parameters)
    {
        CustomerReward = JsonConvert.DeserializeObject<LoyaltyCustomerReward>(parameters.RewardJson);
        var customer = Account.Instance?.Customer;
        FirstName.Value = customer?.FirstName;
        LastName.Value = customer?.LastName;
        PhoneNumber.Value = customer?.Phone;
        Email.Value = customer?.Email;
        RaiseAllPropertiesChanged();
    }

    /// <summary>
    /// Every field is checked so each shows its own error; the review opens only when all pass.
    /// </summary>
    [RelayCommand]
    async Task Continue()
    {
        var valid = FirstName.Check(ValidationType.FirstName)
            & LastName.Check(ValidationType.LastName)
            & PhoneNumber.Check(ValidationType.PhoneNumber)
            & Email.Check(ValidationType.Email);
        if (!valid)
        {
            return;
        }

        var entry = new CustomerSweepstakesEntry
        {
            FirstName = FirstName.Value.Trim(),
            LastName = LastName.Value.Trim(),
            PhoneNumber = new string(PhoneNumber.Value.Where(char.IsDigit).ToArray()),
            Email = Email.Value.Trim()
        };
        await Navigate<LoyaltySweepstakesReviewViewModel, LoyaltySweepstakesReviewViewModel.Parameters>(new LoyaltySweepstakesReviewViewModel.Parameters
        {
            RewardJson = JsonConvert.SerializeObject(CustomerReward),
            SweepstakesEntryJson = JsonConvert.SerializeObject(entry)
        });
    }

    public static Task Show(TalvabexViewModel viewModel, Parameters parameters)
        => viewModel.Navigate<LoyaltySweepstakesViewModel, Parameters>(parameters, true);

    public class Parameters
    {
        public string RewardJson { get; set; }
    }
}

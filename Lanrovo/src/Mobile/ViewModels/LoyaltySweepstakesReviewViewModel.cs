/*
 * Shows a loyalty reward together with a sweepstakes entry (name, phone and email) for review, and
 * on Submit redeems the reward through the loyalty client for the signed-in customer. Prepare has
 * to run first, since it fills CustomerReward and SweepstakesEntry from the JSON navigation
 * parameters. On a successful result it raises the static RewardRedeemed event, sends a
 * RewardRedeemedMessage, opens the sweepstakes confirmation page as the new root and closes this
 * page. Any other result shows an alert with the server's detail text. Busy state and progress are
 * reset on every path.
 */
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Converters;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using static Lanrovo.Mobile.ViewModels.LoyaltySweepstakesViewModel;

namespace Lanrovo.Mobile.ViewModels;

public partial class LoyaltySweepstakesReviewViewModel : LoyaltyCustomerRewardBaseViewModel<LoyaltySweepstakesReviewViewModel.Parameters>, ICloseOnSignOut
{
    #region Properties/Fields
    public static event EventHandler<LoyaltyRedemptionResult> RewardRedeemed;
    public string Instructions => "Please review your entry information and confirm that all is correct.";

    /// <summary>
    /// Created lazily the first time FormattedPhone is read, and then reused.
    /// </summary>
    PhoneNumberConverter _phoneConverter;

    public CustomerSweepstakesEntry SweepstakesEntry { get; protected set; }
    [ObservableProperty]
    string _resultsMessage;
    [ObservableProperty]
    bool _allowRetry;
    /// <summary>
    /// Puts the full name, the formatted phone and the email on three lines, and throws if read
    /// before Prepare has set the entry.
    /// </summary>
    public string FormatedSweepstakesEntry => SweepstakesEntry.FirstName + " " + SweepstakesEntry.LastName + "\n" + FormattedPhone + "\n" + SweepstakesEntry.Email;
    public string FormattedPhone
    {
        get
        {
            if (_phoneConverter == null) _phoneConverter = new PhoneNumberConverter();
            return _phoneConverter.FormatPhone(SweepstakesEntry.PhoneNumber);
        }
    }
    private readonly ILoyaltyClient _loyaltyClient;
    #endregion Properties/Fields

    public LoyaltySweepstakesReviewViewModel(ILoyaltyClient loyaltyClient)
    {
        _loyaltyClient = loyaltyClient;
        Title = "Sweepstakes Review";
    }
    public override void Prepare(Parameters parameters)
    {
        CustomerReward = JsonConvert.DeserializeObject<LoyaltyCustomerReward>(parameters.RewardJson);
        SweepstakesEntry = JsonConvert.DeserializeObject<CustomerSweepstakesEntry>(parameters.SweepstakesEntryJson);
        // The entry and the formatted strings raise no change notifications of their own, so this
        // call is what refreshes their bindings.
        RaiseAllPropertiesChanged();
    }

    [RelayCommand]
    protected async Task Submit()
    {
        try
        {
            ShowProgress();
            IsBusy = true;
            // Unlike shipping redemption, no save flag is sent; only the customer id, the reward
            // id and the entry are passed.
            var redemption = await _loyaltyClient.RedeemSweepstakesRewardAsync(Account.Instance.Customer.Id, CustomerReward.Id, SweepstakesEntry);

            if (redemption.Data.Result == LoyaltyRedemptionResultType.RedemptionSuccess)
            {
                RewardRedeemed?.Invoke(this, new LoyaltyRedemptionResult { Redemption = redemption.Data.Redemption, Result = redemption.Data.Result, ResultDetail = redemption.Data.ResultDetail });
                // The rewards tab and the dashboard reload the point balance on this message.
                WeakReferenceMessenger.Default.Send(new RewardRedeemedMessage());
                // RedeemCompletion is set to true so the confirmation page receives the redemption
                // JSON as the result of a completed redemption.
                await Navigate<LoyaltySweepstakesConfirmViewModel, LoyaltySweepstakesConfirmViewModel.Parameters>(new() { RedeemCompletion = true, Redemption = JsonConvert.SerializeObject(redemption.Data.Redemption) }, isRootPage: true);
                await Close();
                return;
            }
            // Every result other than RedemptionSuccess reaches this alert, with the server's
            // ResultDetail appended.
            ShowAlert("Redemption Error", $"Unable to complete redemption at this time; {redemption.Data.ResultDetail}", "Ok");
            return;
        }
        catch (Exception ex)
        {
            HandleException(ex, "Error Redeeming Reward", false, HandleExceptionType.ShowAlert);
        }
        finally
        {
            // The finally block also runs after the returns in the try block, so the busy flag is
            // cleared on success, on failure and on an exception.
            IsBusy = false;
            DismissProgress();
        }
    }

    [RelayCommand]
    protected void GoBack()
    {
        Close();
    }

    #region Params
    /// <summary>
    /// The reward and the entry cross navigation as JSON strings and are deserialized again in
    /// Prepare.
    /// </summary>
    public class Parameters
    {
        public string RewardJson { get; set; }
        public string SweepstakesEntryJson { get; set; }
    }
    #endregion Params
}

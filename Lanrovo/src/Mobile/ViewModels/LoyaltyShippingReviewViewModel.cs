/*
 * Shows a loyalty reward and a shipping address for review, and on Submit asks the loyalty client
 * to redeem that shippable reward for the signed-in customer. Prepare has to run first, since it
 * fills CustomerReward, ShippingAddress and the save flag from the JSON navigation parameters. On
 * a successful result it raises the static RewardRedeemed event, sends a RewardRedeemedMessage,
 * opens the confirmation page as the new root and closes this page. Any other result shows an
 * alert with the server's detail text.
 */
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels;

public partial class LoyaltyShippingReviewViewModel : LoyaltyCustomerRewardBaseViewModel<LoyaltyShippingReviewViewModel.Parameters>, ICloseOnSignOut
{
    #region Properties/Fields
    public static event EventHandler<LoyaltyRedemptionResult> RewardRedeemed;
    public string Instructions => "Please review your shipping information and confirm that all is correct.";

    public Address ShippingAddress { get; protected set; }
    [ObservableProperty]
    string _resultsMessage;
    [ObservableProperty]
    bool _allowRetry;
    public string FormattedAddress
    {
        get
        {
            // The second address line is added with its own line break only when it has text, so a
            // blank value leaves no empty line.
            var addess2 = string.IsNullOrWhiteSpace(ShippingAddress.AddressLine2) ? "" : ShippingAddress.AddressLine2 + "\n";
            // Reads ShippingAddress directly, so it throws if read before Prepare has set the
            // address.
            return $"{ShippingAddress.Name}\n{ShippingAddress.AddressLine1}\n{addess2}{ShippingAddress.City}, {ShippingAddress.State}  {ShippingAddress.Zip}";
        }
    }
    /// <summary>
    /// Set from Parameters.SaveAddress in Prepare and passed unchanged to the redeem call.
    /// </summary>
    protected bool _saveAddress;
    private readonly ILoyaltyClient _loyaltyClient;
    #endregion Properties/Fields
    public LoyaltyShippingReviewViewModel(ILoyaltyClient loyaltyClient)
    {
        _loyaltyClient = loyaltyClient;
        Title = "Address Review";
    }
    public override void Prepare(Parameters parameters)
    {
        CustomerReward = JsonConvert.DeserializeObject<LoyaltyCustomerReward>(parameters.RewardJson);
        ShippingAddress = JsonConvert.DeserializeObject<Address>(parameters.ShippingAddressJson);
        _saveAddress = parameters.SaveAddress;
        // ShippingAddress and the derived strings raise no change notifications of their own, so
        // bindings refresh only through this call.
        RaiseAllPropertiesChanged();
    }

    [RelayCommand]
    protected async Task Submit()
    {
        try
        {
            ShowProgress();
            IsBusy = true;
            var redemption = await _loyaltyClient.RedeemShippableRewardAsync(Account.Instance.Customer.Id,
                CustomerReward.Id, ShippingAddress, _saveAddress);
            // Every result other than RedemptionSuccess falls through to the error alert.
            if (redemption.Data.Result == LoyaltyRedemptionResultType.RedemptionSuccess)
            {
                RewardRedeemed?.Invoke(this, new LoyaltyRedemptionResult { Redemption = redemption.Data.Redemption, Result = redemption.Data.Result, ResultDetail = redemption.Data.ResultDetail });
                // The rewards tab and the dashboard reload the point balance on this message.
                WeakReferenceMessenger.Default.Send(new RewardRedeemedMessage());
                // The confirmation page gets the redemption as JSON and becomes the root, and this
                // page then closes itself.
                await Navigate<LoyaltyShippableConfirmationViewModel, LoyaltyShippableConfirmationViewModel.Parameters>(new() { Redemption = JsonConvert.SerializeObject(redemption.Data.Redemption) }, isRootPage: true);
                await Close();
                return;

            }
            ShowAlert("Redemption Error", $"Unable to complete redemption at this time; {redemption.Data.ResultDetail}", "Ok");
            return;
        }
        catch (Exception ex)
        {
            // Catches failures from the redeem call and from the navigation alike, and reports
            // them as an alert.
            HandleException(ex, "Error Redeeming Reward", false, HandleExceptionType.ShowAlert);
        }
        finally
        {
            // The finally block also runs after the returns above, so the busy flag and progress
            // indicator are cleared on every path.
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
    public class Parameters
    {
        public string RewardJson { get; set; }
        public string ShippingAddressJson { get; set; }
        public bool SaveAddress { get; set; }
    }
    #endregion Params
}

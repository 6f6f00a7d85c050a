using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Confirmation of a redeemed ticket reward (tickets, XD, D-BOX or 3D upgrade). Its call to action
/// takes the member to the movies to use it.
/// </summary>
public partial class LoyaltyTicketConfirmViewModel : LoyaltyConfirmViewModel<LoyaltyTicketConfirmViewModel.Parameters>, ICloseOnSignOut
{
    public LoyaltyTicketConfirmViewModel()
    {
        AutoTrackTealiumPageView = true;
    }

    public LoyaltyRedemption Redemption { get; private set; }

    public string TicketRedeemedHeadline => string.IsNullOrWhiteSpace(CustomerReward?.TicketRedeemedHeadline)
        ? CustomerReward?.Name : CustomerReward.TicketRedeemedHeadline;

    public string TicketRedeemedSubHeadline => string.IsNullOrWhiteSpace(CustomerReward?.TicketRedeemedSubHeadline)
        ? CustomerReward?.Description : CustomerReward.TicketRedeemedSubHeadline;

    public override void Prepare(Parameters parameters)
    {
        if (parameters != null && !string.IsNullOrEmpty(parameters.Redemption))
        {
            Redemption = JsonConvert.DeserializeObject<LoyaltyRedemption>(parameters.Redemption);
            CustomerReward = Redemption?.Reward;
        }
        Title = CustomerReward?.Name ?? "Reward";
        RaiseAllPropertiesChanged();
    }

    /// <summary>
    /// The screen opens right after the redemption, so the point balance is refreshed here.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        await Account.Instance.RefreshAccountSummary();
        SignalRedemptionComplete();
    }

    [RelayCommand]
    async Task CTA()
    {
        SetActiveTab(MainPageTab.Movies);
        await ClearToRoot();
    }

    public static Task Show(TalvabexViewModel viewModel, Parameters parameters)
        => viewModel.Navigate<LoyaltyTicketConfirmViewModel, Parameters>(parameters, true);

    public class Parameters
    {
        /// <summary>
        /// JSON of the LoyaltyRedemption the server returned.
        /// </summary>
        public string Redemption { get; set; }
    }
}

/*
 * Runs the redemption of a single loyalty reward. Prepare deserializes the reward JSON into
 * CustomerReward, then RedeemReward applies ordered checks (type, prior redemption, lock, points,
 * biometrics, age) before either handing shippable and sweepstakes rewards to their own screens or
 * calling RedeemRewardConfirmed. That method calls the loyalty API, stores the returned
 * Redemption, opens the type-specific result screen through OpenReward, records analytics and
 * notifies other pages. CustomerReward must be set before any command runs, and the result screens
 * read Redemption, so it is assigned before OpenReward executes.
 */
using Lanrovo.Framework;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Resources;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.ViewModels;

public partial class LoyaltyRedeemViewModel : LoyaltyCustomerRewardBaseViewModel<LoyaltyRedeemViewModel.Parameters>, ICloseOnSignOut
{
    /// <summary>
    /// Resolved once in the constructor; it is the only source of the points balance checked before
    /// redeeming.
    /// </summary>
    AccountDashboardViewModel _dashboardVM;

    /// <summary>
    /// The toolkit generates a public Redemption property with change notification; it is assigned
    /// only after a successful API redemption and is what the ticket, online code, link and hosted
    /// screens serialize.
    /// </summary>
    [ObservableProperty]
    LoyaltyRedemption _redemption;

    /// <summary>
    /// When false, an age-restricted reward is sent to the age verification screen instead of being
    /// redeemed here.
    /// </summary>
    [ObservableProperty]
    bool _minimumAgeVerified;

    /// <summary>
    /// Event raised when the user has redeemed their reward. The dashboard should refresh membership status and rewards.
    /// </summary>
    public static event EventHandler<LoyaltyRedemptionResult> RewardRedeemed;

    /// <summary>
    /// With no dashboard the balance reads 0, so any reward that needs more than 0 points fails the
    /// points check: RequiredPoints 500 gives 0 &lt; 500 and the alert.
    /// </summary>
    public int AvailablePoints => _dashboardVM?.PointsAvailable ?? 0;
    readonly ILoyaltyClient _loyaltyClient;

    public LoyaltyRedeemViewModel()
    {
        _loyaltyClient = ServiceHelper.GetService<ILoyaltyClient>();
        _dashboardVM = ServiceHelper.GetService<AccountDashboardViewModel>();

        AutoTrackTealiumPageView = true;
    }

    /// <summary>
    /// A null or blank reward JSON leaves CustomerReward and InvokedFrom as they were, and the
    /// title falls back to "Reward" when no reward is set.
    /// </summary>
    public override void Prepare(LoyaltyRedeemViewModel.Parameters parameters)
    {
        if (parameters != null && !string.IsNullOrWhiteSpace(parameters.CustomerReward))
        {
            this.CustomerReward = JsonConvert.DeserializeObject<LoyaltyCustomerReward>(parameters.CustomerReward);
            this.InvokedFrom = parameters.InvokedFrom;
        }
        this.Title = this.CustomerReward?.Name ?? "Reward";
    }

    public override async Task Initialize()
    {
        await base.Initialize();

        Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltyRedeem);
    }

    /// <summary>
    /// The toolkit generates RedeemRewardCommand from this method. Each check shows an alert and
    /// returns, so only a reward that passes all of them reaches the biometric, age and redeem
    /// steps.
    /// </summary>
    [RelayCommand]
    protected async Task RedeemReward()
    {
        // Validation
        if (this.CustomerReward.Type == RewardType.PhysicalPickup || this.CustomerReward.IsSelfie())
        {
            // Physical pickup and selfie rewards are rejected here before any points or biometric
            // check.
            this.ShowAlert("Redeem Error", $"Unable to redeem {this.CustomerReward.Description}.", "OK");
            return;
        }
        if (this.CustomerReward.HasBeenRedeemed && !this.CustomerReward.CanRedeemAgain)
        {
            this.ShowAlert("Redeem Error", "Reward has already been redeemed.", "OK");
            return;
        }
        if (this.CustomerReward.IsUnlockable && !this.CustomerReward.HasBeenUnlocked)
        {
            this.ShowAlert("Redeem Error", "Reward is currently locked.", "OK");
            return;
        }
        // Equal points pass; for example, 1,200 available against 1,500 required shows "at least
        // 1,500 points" and stops.
        if (this.AvailablePoints < this.CustomerReward.RequiredPoints)
        {
            this.ShowAlert("Redeem", $"You must have at least {this.CustomerReward.RequiredPoints:#,##0} points to redeem this reward.", "OK");
            return;
        }

        // Biometrics check
        var useBiometrics = await Account.Instance.ShouldUseBiometrics();
        // The prompt is shown only when biometrics is in use and its last verification has
        // expired; a failed or cancelled verification ends the command without redeeming.
        if (useBiometrics)
            useBiometrics = await Account.Instance.BiometricVerificationExpired();
        if (useBiometrics)
        {
            if (!await ValidatedUser($"Verify using {Account.Instance.AuthType}", $"Verify your {Account.Instance.AuthTypeScanCaption} to redeem this reward."))
                return;
        }

        // Age restriction check
        if (this.CustomerReward.IsAgeRestricted && !this.MinimumAgeVerified)
        {
            // The reward is serialized again with InvokedFrom for the age screen, and this screen
            // then closes, so nothing after this point runs for that reward.
            var args = new LoyaltyRedeemViewModel.Parameters { CustomerReward = JsonConvert.SerializeObject(this.CustomerReward), InvokedFrom = this.InvokedFrom };
            await Navigate<LoyaltyAgeVerificationViewModel, LoyaltyRedeemViewModel.Parameters>(args);
            await this.Close();
            return;
        }

        // Navigate to appropriate redemption screen based on reward type
        if (this.CustomerReward.Type == RewardType.Shippable)
        {
            // Shippable and sweepstakes rewards leave before the API call; their own screens
            // receive the unredeemed reward.
            this.RedeemShippableRewardCommand.Execute(null);
            return;
        }
        if (this.CustomerReward.Type == RewardType.Sweepstakes)
        {
            this.RedeemSweepstakesRewardCommand.Execute(null);
            return;
        }

        await RedeemRewardConfirmed();
    }

    /// <summary>
    /// Performs the actual redemption call for every other reward type and is reached only from
    /// RedeemReward after all checks pass.
    /// </summary>
    protected async Task RedeemRewardConfirmed()
    {
        this.IsBusy = true;
        this.ShowProgress();

        try
        {
            // Caching is turned off on the shared client before the redeem call and is not
            // switched back on afterwards.
            _loyaltyClient.UseCaching = false;

            var result = await _loyaltyClient.RedeemRewardv2Async(Account.Instance.Customer.Id, this.CustomerReward.Id);
            // Any result other than RedemptionSuccess is shown to the user with the server's
            // ResultDetail, and no state changes.
            if (result.Data.Result == LoyaltyRedemptionResultType.RedemptionSuccess)
            {
                // Redemption success!
                this.Redemption = result.Data.Redemption;
                // Redemption must be assigned first because the screens OpenReward opens serialize
                // Redemption or Redemption.Reward.
                this.OpenRewardCommand.Execute(null);

                // Redeemed Analytics
                var rewardId = this.CustomerReward.Id.ToString();
                // Categories are joined by commas, such as "Food,Music"; the point value comes
                // from the redemption rather than RequiredPoints, and the date is local time in
                // MM/dd/yyyy.
                var parameters = new Dictionary<string, string> {
                        { AnalyticsRewardParams.RewardId, rewardId },
                        { AnalyticsRewardParams.RewardName, this.CustomerReward.Name },
                        { AnalyticsRewardParams.InvokedFrom, this.InvokedFrom },
                        { AnalyticsRewardParams.RewardCategory, string.Join(",", this.CustomerReward.Categories.Select(c => c.Name))},
                        { AnalyticsRewardParams.PointValue, Redemption.Points.ToString()},
                        { AnalyticsRewardParams.Date, DateTime.Now.ToString("MM/dd/yyyy")},
                    };
                Analytics.MeasureEvent(AnalyticsEventIds.RewardRedeemed, parameters);

                // Teal
                var dict = new Dictionary<string, object>();
                dict.SafeAdd("reward_id", rewardId);
                dict.SafeAdd("reward_interaction", "rewardselected");
                dict.SafeAdd("reward_name", this.CustomerReward.Name);
                TealiumService.TrackEvent("reward_redeemed", dict);

                // Notify other pages that a reward has been redeemed
                WeakReferenceMessenger.Default.Send(new RewardRedeemedMessage());

                // Handlers attached to this static event stay referenced until they are removed,
                // because it is not tied to any instance.
                RewardRedeemed?.Invoke(this, new LoyaltyRedemptionResult { Redemption = result.Data.Redemption, Result = result.Data.Result, ResultDetail = result.Data.ResultDetail });
            }
            else
            {
                // Redemption error!
                this.ShowAlert("Redemption Error", $"Unable to complete redemption at this time; {result.Data.ResultDetail}", "OK");
            }
        }
        catch (Exception ex)
        {
            // Exceptions thrown after a successful redemption, including ones from analytics or
            // navigation, also surface as "Redemption Error".
            this.HandleException(ex, "Redemption Error");
        }
        finally
        {
            // Runs on success, on failure and on exception alike, so the busy flag and progress
            // indicator are always cleared.
            IsBusy = false;
            DismissProgress();
        }
    }

    /// <summary>
    /// Picks the result screen by reward type; types not listed here open nothing and leave this
    /// screen open. Exceptions are logged and not shown to the user.
    /// </summary>
    [RelayCommand]
    void OpenReward()
    {
        try
        {
            // Online Codes
            if (this.CustomerReward.Type == RewardType.OnlineCode)
            {
                this.ShowOnlineCodeCommand.Execute(null);
                return;
            }
            if (this.CustomerReward.Type == RewardType.Link)
            {
                this.ShowLinkCommand.Execute(null);
                return;
            }
            if (this.CustomerReward.Type.IsTicketRewardType())
            {
                ShowTicketRewardCommand.Execute(null);
                return;
            }
            if (this.CustomerReward.Type == RewardType.HostedReward)
            {
                ShowHostedRewardCommand.Execute(null);
                return;
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    

    /// <summary>
    /// Receives the reward itself rather than a redemption, because no redeem API call has been
    /// made for this type.
    /// </summary>
    [RelayCommand]
    async Task RedeemShippableReward()
    {
        var args = new LoyaltyShippingAddressViewModel.Parameters { RewardJson = JsonConvert.SerializeObject(this.CustomerReward) };
        await LoyaltyShippingAddressViewModel.Show(this, args);
        await this.Close();
    }

    [RelayCommand]
    async Task ShowTicketReward()
    {
        // Unlike the online code, link and hosted screens, the ticket screen receives the whole
        // redemption, not just its reward.
        var args = new LoyaltyTicketConfirmViewModel.Parameters { Redemption = JsonConvert.SerializeObject(this.Redemption) };
        await LoyaltyTicketConfirmViewModel.Show(this, args);
        await this.Close();
    }

    [RelayCommand]
    async Task RedeemSweepstakesReward()
    {
        var args = new LoyaltySweepstakesViewModel.Parameters { RewardJson = JsonConvert.SerializeObject(this.CustomerReward) };
        await LoyaltySweepstakesViewModel.Show(this, args);
        await this.Close();
    }

    [RelayCommand]
    async Task ShowOnlineCode()
    {
        try
        {
            // The online code screen is told it follows a just-completed redemption and is given
            // the redeemed reward plus InvokedFrom.
            var args = new LoyaltyOnlineCodeViewModel.Parameters() { RedeemCompletion = true, InvokedFrom = InvokedFrom, Reward = JsonConvert.SerializeObject(Redemption.Reward) };
            await LoyaltyOnlineCodeViewModel.Show(this, args);
            await this.Close();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    [RelayCommand]
    async Task ShowLink()
    {
        var args = new LoyaltyLinkViewModel.Parameters() { Reward = JsonConvert.SerializeObject(Redemption.Reward) };
        await LoyaltyLinkViewModel.Show(this, args);
        await this.Close();
    }

    [RelayCommand]
    async Task ShowHostedReward()
    {
        var args = new LoyaltyHostedRewardConfirmationViewModel.Parameters { CustomerReward = JsonConvert.SerializeObject(Redemption.Reward), InvokedFrom = InvokedFrom };
        await Navigate<LoyaltyHostedRewardConfirmationViewModel, LoyaltyHostedRewardConfirmationViewModel.Parameters>(args);
        await this.Close();
    }

    /// <summary>
    /// Both values are strings so they can travel through navigation; CustomerReward holds the
    /// reward as Newtonsoft JSON and is deserialized in Prepare.
    /// </summary>
    public class Parameters
    {
        public string CustomerReward { get; set; }
        public string InvokedFrom { get; set; }
    }
}

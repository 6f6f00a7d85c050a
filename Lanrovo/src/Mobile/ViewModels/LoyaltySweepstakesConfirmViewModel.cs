using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Confirmation of a sweepstakes entry: the reward, the entry as submitted and the points spent.
/// </summary>
public partial class LoyaltySweepstakesConfirmViewModel : LoyaltyConfirmViewModel<LoyaltySweepstakesConfirmViewModel.Parameters>, ICloseOnSignOut
{
    bool _redeemCompletion;

    public LoyaltySweepstakesConfirmViewModel()
    {
        AutoTrackTealiumPageView = true;
    }

    public LoyaltyRedemption Redemption { get; private set; }

    public string FormattedSweepstakesEntry
    {
        get
        {
            var entry = Redemption?.SweepstakesEntry;
            if (entry == null)
            {
                return string.Empty;
            }
            return $"{entry.FirstName} {entry.LastName}\n{new Converters.PhoneNumberConverter().FormatPhone(entry.PhoneNumber)}\n{entry.Email}";
        }
    }

    public override void Prepare(Parameters parameters)
    {
        if (parameters != null && !string.IsNullOrEmpty(parameters.Redemption))
        {
            _redeemCompletion = parameters.RedeemCompletion;
            Redemption = JsonConvert.DeserializeObject<LoyaltyRedemption>(parameters.Redemption);
            CustomerReward = Redemption.Reward;
        }
        Title = CustomerReward?.Name ?? "Reward";
        RaiseAllPropertiesChanged();
    }

    /// <summary>
    /// Right after the entry the account summary is refreshed, so the new point balance shows.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltySweepstakesConfirm);
        if (_redeemCompletion)
        {
            await Account.Instance.RefreshAccountSummary();
            SignalRedemptionComplete();
        }
    }

    public class Parameters
    {
        public bool RedeemCompletion { get; set; }
        /// <summary>
        /// JSON of the LoyaltyRedemption the server returned.
        /// </summary>
        public string Redemption { get; set; }
    }
}

/*
 * Shows a locked reward passed in as JSON and reports the screen to analytics once initialized;
 * the unlock progress appears only when the reward carries at least one progress step.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// How to unlock a locked reward: its unlock instructions and, when the reward reports them, the
/// steps done so far.
/// </summary>
public partial class LoyaltyUnlockDirectionsViewModel : LoyaltyCustomerRewardBaseViewModel<LoyaltyUnlockDirectionsViewModel.Parameters>, ICloseOnSignOut
{
    public LoyaltyUnlockDirectionsViewModel()
    {
        AutoTrackTealiumPageView = true;
    }

    /// <summary>
    /// The null-conditional Count comparison is false for a null reward or a null step list, so the
    /// progress section hides in both cases.
    /// </summary>
    public bool ShowUnlockProgress => CustomerReward?.ProgressSteps?.Count > 0;

    public override void Prepare(Parameters parameters)
    {
        // With null or empty JSON, InvokedFrom is left unchanged and any reward already set is
        // kept; the title falls back to "Reward" only when there is no reward.
        if (parameters != null && !string.IsNullOrEmpty(parameters.CustomerReward))
        {
            CustomerReward = JsonConvert.DeserializeObject<LoyaltyCustomerReward>(parameters.CustomerReward);
            InvokedFrom = parameters.InvokedFrom;
        }
        Title = CustomerReward?.Name ?? "Reward";
        RaiseAllPropertiesChanged();
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltyRewardUnlockDirections);
    }

    public class Parameters
    {
        public string CustomerReward { get; set; }
        public string InvokedFrom { get; set; }
    }
}

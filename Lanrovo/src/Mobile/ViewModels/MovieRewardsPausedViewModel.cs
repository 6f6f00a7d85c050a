using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Rewards-tab panel for a paused membership: the date billing and benefits resume, and resuming
/// now through the subscription view model.
/// </summary>
public class MovieRewardsPausedViewModel : TalvabexViewModel
{
    readonly CustomerAccountStatus _status;

    public MovieRewardsPausedViewModel(SubscriptionsMainViewModel subscriptionsMainVM, CustomerAccountStatus status)
    {
        SubscriptionsMainVM = subscriptionsMainVM;
        _status = status;
    }

    public SubscriptionsMainViewModel SubscriptionsMainVM { get; }

    public string NextBillingDateFormatted => "Your membership resumes " + (_status?.EffectiveNextBillingDate.FormatDate() ?? "--");
}

using System.Windows.Input;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Rewards-tab panel for a membership whose pause is scheduled: when the pause starts, when billing
/// (and the membership) resumes, and the command that cancels the pause.
/// </summary>
public class MovieRewardsPausePendingViewModel : TalvabexViewModel
{
    readonly CustomerAccountStatus _status;

    public MovieRewardsPausePendingViewModel(CustomerAccountStatus status, ICommand resumeMembershipCommand)
    {
        _status = status;
        ResumeMembershipCommand = resumeMembershipCommand;
    }

    public ICommand ResumeMembershipCommand { get; }

    public string PauseEffectiveDateFormatted => _status?.PauseStartDate.FormatDate() ?? string.Empty;

    /// <summary>
    /// Billing resumes when the pause ends, so this is the pause end date when there is one.
    /// </summary>
    public string NextBillingDateFormatted => _status?.EffectiveNextBillingDate.FormatDate() ?? string.Empty;
}

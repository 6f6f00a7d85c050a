/*
 * Wraps a subscriptions main view model, reading its ShowTryAgain value once at construction and
 * exposing a retry command supplied by the caller.
 */
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels;

public class UpgradeBenefitsViewModel : TalvabexViewModel
{
    #region Constructors

    public UpgradeBenefitsViewModel(SubscriptionsMainViewModel subMainVM,
        ICommand tryAgainCommand)
    {
        SubMainVM = subMainVM;
        ShowTryAgain = SubMainVM.ShowTryAgain;
        TryAgainCommand = tryAgainCommand;
    }

    #endregion

    #region Public members

    public SubscriptionsMainViewModel SubMainVM { get; }

    #endregion
}

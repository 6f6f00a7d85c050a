namespace Lanrovo.Mobile.Views;

/// <summary>
/// Hooks the view model's TerminatingMembership event to handleMembershipCancel
/// (MembershipManagementPage.MembershipCancel.cs), so a cancelled membership leaves this screen.
/// </summary>
public partial class MembershipManagementPage
{
    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        if (ViewModel != null)
        {
            ViewModel.TerminatingMembership -= handleMembershipCancel;
            ViewModel.TerminatingMembership += handleMembershipCancel;
        }
    }
}

/*
 * Once the page view model is set, hands its sub-view-models to the child views, and stops those
 * children when the page stops.
 */
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Layouts;

namespace Lanrovo.Mobile.Views;

public partial class OfflineRewardsPage : TalvabexContentPage<OfflineRewardsViewModel>
{
	public OfflineRewardsPage()
	{
		InitializeComponent();
	}

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        AccountDashboardView.BindingContext = ViewModel.AccountDashboardViewModel;

        // The dashboard's error state reuses the page's TryAgainCommand, so retrying there runs
        // the page-level command.
        var accountDashboardErrorViewModel = new AccountSummaryErrorViewModel(ViewModel.AccountDashboardViewModel, ViewModel.TryAgainCommand);
        AccountDashboardView.SetTryAgainViewModel(accountDashboardErrorViewModel);
        OfflineView.BindingContext = ViewModel.OfflineViewModel;

        PushNotificationPromptTemplate.ViewModel = ViewModel.PushNotificationPromptViewModel;
    }

    public override void Stop()
    {
        base.Stop();
        // Children are stopped after the base page.
        AccountDashboardView.Stop();
        PushNotificationPromptTemplate.Stop();
    }
}

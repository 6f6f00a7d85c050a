using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The Rewards tab of a signed-in member while the app is offline: the account dashboard from
/// what the app still holds, the offline panel and the push-notification prompt.
/// </summary>
public class OfflineRewardsViewModel : TalvabexViewModel
{
    public AccountDashboardViewModel AccountDashboardViewModel { get; }
    public OfflineViewModel OfflineViewModel { get; } = new OfflineViewModel();
    public PushNotificationPromptViewModel PushNotificationPromptViewModel { get; } = new PushNotificationPromptViewModel();

    public OfflineRewardsViewModel()
    {
        Title = "Rewards";
        AccountDashboardViewModel = ServiceHelper.GetService<AccountDashboardViewModel>();
        TryAgainCommand = OfflineViewModel.TryAgainCommand;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        await PushNotificationPromptViewModel.Initialize();
    }

    public override void Stop()
    {
        base.Stop();
        OfflineViewModel.Stop();
        PushNotificationPromptViewModel.Stop();
    }
}

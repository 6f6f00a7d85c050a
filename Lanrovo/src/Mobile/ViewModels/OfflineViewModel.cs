using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Behind the "Unable to Connect" page and panel: Try Again runs the start-up again (which
/// goes online when the service answers), Troubleshooting opens the tips.
/// </summary>
public class OfflineViewModel : TalvabexViewModel
{
    public ICommand Troubleshooting { get; }

    public OfflineViewModel()
    {
        Title = "Unable to Connect";
        TryAgainCommand = SetupAsyncCommand(TryAgain);
        Troubleshooting = SetupAsyncCommand(() => Navigate<OfflineTroubleshootingViewModel>());
    }

    private Task TryAgain()
        => SetMainPage<StartupViewModel, StartupViewModel.Parameter>(new StartupViewModel.Parameter { Restarting = true });
}

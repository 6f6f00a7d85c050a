/*
 * Lets a tester choose which app environment the mobile app runs against. The constructor fills a
 * fixed list in display order. Choosing one stores it on MobileApp.Instance and then replaces the
 * main page with the startup view model. Other commands open the isolated-file browser, open the
 * testing page, or show a not-implemented alert.
 */
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestEnvironmentViewModel : TalvabexViewModel
{
    #region Private members

    /// <summary>
    /// Used only to log failures while launching the file manager.
    /// </summary>
    ITalvabexTracer _tracer;
    private List<AppEnvironment> _environments = new List<AppEnvironment>();

    #endregion

    #region Public members

    /// <summary>
    /// Returns the backing list itself, which is how the constructor's Add calls fill it.
    /// </summary>
    public List<AppEnvironment> Environments => _environments;

    #endregion

    #region Constructors

    public TestEnvironmentViewModel(ITalvabexTracer tracer)
    {
        _tracer = tracer;
        Title = "Choose Your Environment";
        Environments.Add(AppEnvironments.Development);
        Environments.Add(AppEnvironments.QA1);
        Environments.Add(AppEnvironments.QA2);
        Environments.Add(AppEnvironments.QA3);
        Environments.Add(AppEnvironments.QA4);
        Environments.Add(AppEnvironments.QA5);
		Environments.Add(AppEnvironments.ProductionTest);
    }

    #endregion

    #region Commands

    [RelayCommand]
    protected async Task EnvironmentSelected(AppEnvironment environmentSelected)
    {
        // The choice is stored before the main page is replaced, so it is already set when
        // StartupViewModel is created with Restarting false.
        MobileApp.Instance.AppEnvironment = environmentSelected;

        await _navService.SetMainPage<StartupViewModel, StartupViewModel.Parameter>(
            new StartupViewModel.Parameter { Restarting = false }, false);
    }

    [RelayCommand]
    private void CustomUrlSelected()
    {
        ShowAlert("Not implemented", "This feature has not been implemented yet.", "OK");
    }

    [RelayCommand]
    private void IsolatedFilesSelected()
    {
        try
        {
            var filemanagerParams = new TestFileManagerViewModel.Parameters
            {
                FileType = FileHandlerType.Isolated,
                CurrDir = ""
            };
            // This navigation task is not awaited, so the catch below sees only exceptions thrown
            // before Navigate returns its task.
            _navService.Navigate<TestFileManagerViewModel, TestFileManagerViewModel.Parameters>(filemanagerParams, true);
        }
        catch (Exception e)
        {
            _tracer.TraceError(nameof(TestEnvironmentViewModel), $"Exceptions encountered launching test file maneger. {e.Message}.");
        }
    }

    [RelayCommand]
    private async Task TestingSelected()
    {
        await Navigate<TestingViewModel>(true);
    }

    #endregion
}

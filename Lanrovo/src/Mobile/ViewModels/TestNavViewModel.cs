/*
 * A test screen whose commands open other test view models: one with no parameters, one passing Id
 * 100 by ordinary navigation and one passing it modally.
 */
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestNavViewModel : TalvabexViewModel
{
    public TestNavViewModel()
    {
        Title = "Nav Tests";
    }

    /// <summary>
    /// The CommunityToolkit generator turns each method into a bindable MoviesNoParamsCommand-style
    /// property, which needs the class to be partial.
    /// </summary>
    [RelayCommand]
    async Task MoviesNoParams() => await Navigate<TestMoviesViewModel>(true);

    [RelayCommand]
    async Task HomeWithParams()
    {
        var newTestHomeViewModelParameters = new TestHomeViewModel.Parameters { Id = 100 };

        await Navigate<TestHomeViewModel, TestHomeViewModel.Parameters>(newTestHomeViewModelParameters, true);
    }

    [RelayCommand]
    async Task NavModal()
    {
        var newTestHomeViewModelParameters = new TestHomeViewModel.Parameters { Id = 100 };

        // Same parameters as HomeWithParams, but sent through NavigateModal.
        await NavigateModal<TestHomeViewModel, TestHomeViewModel.Parameters>(newTestHomeViewModelParameters, true);
    }
}

/*
 * Test page view model whose one command navigates to MainViewModel, passing true to Navigate.
 */
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestMoreViewModel : TalvabexViewModel
{
    public TestMoreViewModel()
    {

    }
    
    [RelayCommand]
    async Task NavOldMainPage()
    {
        await Navigate<MainViewModel>(true);
    }

}

/*
 * XAML page whose generic base is typed to TestTheatersViewModel.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestTheatersPage : TalvabexContentPage<TestTheatersViewModel>
{
    public TestTheatersPage()
    {
        // Loads the controls declared in the page's XAML.
        InitializeComponent();
    }
}

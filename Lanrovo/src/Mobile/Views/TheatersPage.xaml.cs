/*
 * Code-behind page whose generic base class is typed to TheatersViewModel.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TheatersPage : TalvabexContentPage<TheatersViewModel>
{
    public TheatersPage()
    {
        // Loads the controls declared in the page's XAML markup.
        InitializeComponent();
    }
}

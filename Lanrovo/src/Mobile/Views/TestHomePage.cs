/*
 * Page whose constructor builds its UI, then takes the view model it receives as its own.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class TestHomePage : TalvabexContentPage<TestHomeViewModel>
{
    public TestHomePage(TestHomeViewModel vm)
    {
        InitializeComponent();
        // Set after InitializeComponent, so the page's controls already exist when the view model
        // is attached.
        ViewModel = vm;
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
    }
}

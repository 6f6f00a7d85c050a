/*
 * Page that shows or hides the navigation back button according to its view model's HasBackButton
 * flag.
 */
namespace Lanrovo.Mobile.Views;

public partial class MFADuringRegistrationPage
{
    public MFADuringRegistrationPage()
    {
        InitializeComponent();
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        // Runs after the base call, once ViewModel is assigned, so the flag can be read.
        NavigationPage.SetHasBackButton(this, ViewModel.HasBackButton);
    }
}

/*
 * Shows a popup page that dismisses itself through Mopups when its button is tapped.
 */
using Mopups.Services;

namespace Lanrovo.Mobile.Views;

public partial class PrintTypePopupPage : Mopups.Pages.PopupPage
{
    public PrintTypePopupPage()
    {
		InitializeComponent();
	}


    private async void OnButtonTapped(object sender, EventArgs e)
    {
        // Passing true animates the dismissal.
        await MopupService.Instance.PopAsync(true);
    }

}

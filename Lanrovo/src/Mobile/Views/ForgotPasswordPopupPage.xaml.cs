/*
 * A popup page whose close tap animates every open Mopups popup off the stack, then broadcasts a
 * ClosePageMessage on the default messenger.
 */
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Pages;
using Mopups.Services;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Messages;

namespace Lanrovo.Mobile.Views;

public partial class ForgotPasswordPopupPage : PopupPage
{
	public ForgotPasswordPopupPage()
	{
		InitializeComponent();
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
    private async void OnCloseButtonTapped(object sender, EventArgs e)
    {
        await ClosePopup();
        // This is sent only after the pop task finishes, so receivers react once the popups are
        // gone.
        WeakReferenceMessenger.Default.Send(new ClosePageMessage());
    }

    private async Task ClosePopup()
    {
        await MopupService.Instance.PopAllAsync(true);
    }
}

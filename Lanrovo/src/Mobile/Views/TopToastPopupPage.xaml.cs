/*
 * Displays a toast message in a popup that closes itself by popping the popup stack after the
 * given delay in milliseconds.
 */
using Mopups.Services;

namespace Lanrovo.Mobile.Views;

public partial class TopToastPopupPage
{
	private int _timeout;
	public TopToastPopupPage(string toastMsg, int timeout)
	{
		InitializeComponent();
		ToastMessage.Text = toastMsg;
		_timeout = timeout;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();

		await Task.Delay(_timeout);
		// Skips popping if the popup stack was emptied during the wait.
		if (MopupService.Instance.PopupStack.Count > 0)
		{
			await MopupService.Instance.PopAsync();
		}
	}
}

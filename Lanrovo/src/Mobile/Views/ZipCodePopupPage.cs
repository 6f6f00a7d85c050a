/*
 * Shows a popup that collects a ZIP code, rejects empty entries or those under five characters
 * with an alert, and stores the accepted value on the app instance. It then closes itself and
 * broadcasts the value as a ZipCodeEntryMessage through the default WeakReferenceMessenger.
 */
using Lanrovo.Mobile.Messages;
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Pages;
using Mopups.Services;

namespace Lanrovo.Mobile.Views;

public partial class ZipCodePopupPage : PopupPage
{
    #region Constructor

    public ZipCodePopupPage()
    {
        InitializeComponent();
    }

    #endregion

    #region Overrides

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Focusing the entry each time the popup appears places the cursor in it.
        ZipCodeEntryField.Focus();
    }

    #endregion

    #region Events

    private async void OnButtonTapped(object sender, EventArgs e)
    {
        try
        {
            //Validate required fields
            if (string.IsNullOrEmpty(ZipCodeEntryField?.Text) || ZipCodeEntryField.Text.Length < 5)
            {
                // Only length is checked, so any five characters, letters included, pass.
                await App.Current.MainPage.DisplayAlert("ZIP Code", "A valid ZIP Code is required to search.", "OK");
                ZipCodeEntryField.Focus();
                return;
            }

            //store this zipcode to persist it to the next pop up
            if (MobileApp.Instance != null)
                MobileApp.Instance.LastSearchedZipCode = ZipCodeEntryField.Text;

            // The message is sent only after the awaited removal finishes, so recipients run with
            // the popup already closed.
            var message = new ZipCodeEntryMessage(ZipCodeEntryField.Text);
            //Close modal
            await MopupService.Instance.RemovePageAsync(this);

            //send message
            WeakReferenceMessenger.Default.Send(message);
        }
        catch (Exception ex)
        { MobileApp.Instance?.LogException(ex); }
    }

    #endregion
}

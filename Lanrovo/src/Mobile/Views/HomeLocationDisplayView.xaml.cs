using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.ViewModels;
using Mopups.Services;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Location line of the home tab: the selected theatre, "Near You" or the searched ZIP code, with
/// a search near the device and a ZIP code search through ZipCodePopupPage.
/// </summary>
public partial class HomeLocationDisplayView : TalvabexContentView<HomeLocationDisplayViewModel>
{
    public HomeLocationDisplayView()
    {
        InitializeComponent();
        WeakReferenceMessenger.Default.Register<ZipCodeEntryMessage>(this, OnZipCodeEntered);
    }

    public override void Stop()
    {
        WeakReferenceMessenger.Default.UnregisterAll(this);
        base.Stop();
    }

    private async void OnEnterZipCode(object sender, EventArgs e)
    {
        try
        {
            if (MopupService.Instance.PopupStack.Count == 0)
            {
                await MopupService.Instance.PushAsync(new ZipCodePopupPage());
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    /// <summary>
    /// The popup has checked the ZIP code; the search is made and the line shows it.
    /// </summary>
    private void OnZipCodeEntered(object recipient, ZipCodeEntryMessage message)
    {
        if (ViewModel == null)
        {
            return;
        }

        ViewModel.SearchByZipCodeCommand.Execute(message.Value);
        ViewModel.UpdateLocation();
    }
}

using Mopups.Pages;
using Mopups.Services;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Welcome message for a new Movie Club Platinum member on the home tab (bound to HomeViewModel):
/// close, or see all plans. A tap on the background raises BackgroundClicked and, when
/// CloseWhenBackgroundIsClicked is set, closes the popup.
/// </summary>
public partial class WelcomeToMovieClubPlatinumPopUpPage : PopupPage
{
    public event EventHandler BackgroundClicked;

    public WelcomeToMovieClubPlatinumPopUpPage()
    {
        InitializeComponent();
    }

    private async void OnBackgroundTapped(object sender, TappedEventArgs e)
    {
        try
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (CloseWhenBackgroundIsClicked)
            {
                await MopupService.Instance.RemovePageAsync(this);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }
}

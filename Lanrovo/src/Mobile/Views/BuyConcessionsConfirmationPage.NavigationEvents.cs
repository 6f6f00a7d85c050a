/*
 * Binds the view model's subscription to navigation, subscribing with Token on arrival and
 * unsubscribing on leaving, while hiding the StyloLoader layout meanwhile.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.AppCenter.Crashes;

namespace Lanrovo.Mobile.Views;

public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<BuyConcessionsConfirmationViewModel>
{
	public BuyConcessionsConfirmationPage()
	{
		InitializeComponent();

        var fingerPrintBehaviour = DependencyService.Get<IFingerPrintBehaviour>();
        if (fingerPrintBehaviour != null)
        {
            // The returned task is discarded, so the constructor does not wait for it.
            _ = fingerPrintBehaviour.Update_Screen();
        }
    }

    protected override void OnNavigatingTo(NavigationEventArgs args)
    {
        try
        {
            ViewModel.Subscribe(Token);
            StyloLoader.Instance?.ChangeLayoutVisibilityAsync(false);
        }
        catch (Exception ex)
        {
            // Errors are reported to App Center and swallowed, so navigation proceeds even if
            // subscribing fails.
            Crashes.TrackError(ex);
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs args)
    {
        try
        {
            ViewModel.Unsubscribe();
            // Restores the layout hidden in OnNavigatingTo.
            StyloLoader.Instance?.ChangeLayoutVisibilityAsync(true);
        }
        catch (Exception ex)
        {
            Crashes.TrackError(ex);
        }
    }
}

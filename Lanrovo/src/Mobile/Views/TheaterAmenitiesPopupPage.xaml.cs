/*
 * A Mopups popup that takes its binding context as a TheaterAmenityViewModel, records analytics
 * when it appears and when the menu link is tapped, opens the view model's external URL in the
 * system browser, and closes on button tap. Both handlers store the view model in a field before
 * tracking, because TrackRestaurantAnalyticsEvents reads the page name from that field.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;
using Mopups.Pages;
using Mopups.Services;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Represents the popup page for displaying theater amenities information.
/// </summary>
public partial class TheaterAmenitiesPopupPage : PopupPage
{
    // Declare _theaterAmenityViewModel at the class level
    private TheaterAmenityViewModel? _theaterAmenityViewModel;

    /// <summary>
    /// Initializes a new instance of the <see cref="TheaterAmenitiesPopupPage"/> class.
    /// </summary>
    public TheaterAmenitiesPopupPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (this.BindingContext is TheaterAmenityViewModel viewModel)
        {
            _theaterAmenityViewModel = viewModel;
            // The presented event is recorded only when the view model reports that the external
            // link is shown.
            if (_theaterAmenityViewModel.ShouldShowTheaterAmenityExternalUrl)
            {
                TrackRestaurantAnalyticsEvents(AnalyticsEventIds.RestaurantModalPresented);
            }
        }
    }

    private async void OnButtonTapped(object sender, EventArgs e)
    {
        // Passing true animates the removal of the topmost popup.
        await MopupService.Instance.PopAsync(true);
    }

    private async void OnViewMenuTapped(object sender, EventArgs e)
    {
        try
        {
            if (this.BindingContext is TheaterAmenityViewModel viewModel)
            {
                // Track analytics
                _theaterAmenityViewModel = viewModel;

                // A blank or whitespace URL shows an alert instead, so the click event is recorded
                // only when a link can actually open.
                if (!string.IsNullOrWhiteSpace(viewModel.ExternalUrl))
                {
                    TrackRestaurantAnalyticsEvents(AnalyticsEventIds.RestaurantModalClicK);
                    await Browser.Default.OpenAsync(viewModel.ExternalUrl, BrowserLaunchMode.External);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Unable to open Menu. Navigation is undefined.", "OK");
                }
            }
        }
        catch (Exception exception)
        {
            // An async void handler has no caller to receive exceptions, so they are logged here.
            MobileApp.Instance.LogException(exception);
        }
    }

    public void TrackRestaurantAnalyticsEvents(string AnalyticsEventId)
    {
        try
        {
            string pageName = _theaterAmenityViewModel.GetCurrentPageName();
            Dictionary<string, string> customAttributes = new() { { AnalyticsTheaterAmenitiesParams.PageName, pageName } };

            // Only these two IDs are sent; any other ID builds the attributes but records nothing.
            if (AnalyticsEventId == AnalyticsEventIds.RestaurantModalPresented)
            {
                MobileApp.Instance.MobileAnalytics.MeasureEvent(AnalyticsEventIds.RestaurantModalPresented, customAttributes, false);
            }
            else if (AnalyticsEventId == AnalyticsEventIds.RestaurantModalClicK)
            {
                MobileApp.Instance.MobileAnalytics.MeasureEvent(AnalyticsEventIds.RestaurantModalClicK, customAttributes, false);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
}

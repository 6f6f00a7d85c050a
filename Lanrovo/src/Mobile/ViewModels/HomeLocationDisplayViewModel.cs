/*
 * Drives the home screen's location banner. It turns the app's last search state into a short
 * caption, and it lets the user set a location by GPS or by zip code, or open the theater picker.
 * Location state lives on MobileApp.Instance rather than here, so HasLocation is announced again
 * after every change. Msg is refreshed only when UpdateLocation is called. Successful searches
 * raise PerformedSearch.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices.Sensors;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Utilities;
using AnalyticsActions = Lanrovo.Mobile.Services.AnalyticsActions;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services.Teal;


namespace Lanrovo.Mobile.ViewModels 
{
    public partial class HomeLocationDisplayViewModel : TalvabexViewModel
    {
        /// <summary>
        /// The toolkit generates the bindable Msg property from this field.
        /// </summary>
        [ObservableProperty]
        string _msg;
        
        public bool HasLocation
        {
            get => MobileApp.Instance.HasSearchedLocation;
        }


        /// <summary>
        /// Raised with null event args after a GPS fix is stored or a zip code is recorded.
        /// </summary>
        public event EventHandler PerformedSearch;

        public HomeLocationDisplayViewModel()
        {
            UpdateLocation();
        }

        public void UpdateLocation()
        {
            // With no searched location, Msg keeps its previous value. Otherwise a selected
            // theater's name comes first, then "Near You" for a GPS search, and otherwise the
            // stored zip code.
            if (HasLocation)
            {
                if (MobileApp.Instance.SelectedTheater != null)
                {
                    Msg = MobileApp.Instance.SelectedTheater.Name;
                }
                else if (MobileApp.Instance.LastSearchedMode == MobileApp.LastSearchMode.GeoLocation)
                {
                    Msg = "Near You";
                }
                else
                {
                    Msg = MobileApp.Instance.LastSearchedZipCode;
                }
            }
            RaisePropertyChanged(nameof(HasLocation));
        }
        [RelayCommand]
        private async Task RequestLocation()
        {
            try
            {
                var locationService = new LocationServices();
                var location = await locationService.GetDeviceLocation();
                // Recorded once the lookup returns, even when it yields no location.
                Analytics.MeasureEvent(Services.AnalyticsActions.HomeLocationDisplayGeoTapped);
                if (location != null)
                {
                    // The coordinates are narrowed to float for MobileApp, and the message that
                    // follows carries this view model's type.
                    MobileApp.Instance.SetGpsLocation((float)location.Latitude, (float)location.Longitude);
                    MobileApp.Instance.LastSearchedMode = MobileApp.LastSearchMode.GeoLocation;
                    WeakReferenceMessenger.Default.Send(new LocationUpdatedMessage(GetType()));

                    PerformedSearch?.Invoke(this, null);
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
            finally
            {
                // Runs on success, on a null location and on failure alike, so the banner's
                // visibility follows MobileApp's current state.
                RaisePropertyChanged(nameof(HasLocation));
            }
        }
        [RelayCommand]
        private void SearchByZipCode(string zipCode)
        {
            // The zip code is stored as given. Unlike the GPS path, no LocationUpdatedMessage is
            // sent.
            MobileApp.Instance.LastSearchedZipCode = zipCode;
            MobileApp.Instance.LastSearchedMode = MobileApp.LastSearchMode.ZipCode;
            Analytics.MeasureEvent(Services.AnalyticsActions.HomeLocationDisplayGeoTapped);
            RaisePropertyChanged(nameof(HasLocation));
            PerformedSearch?.Invoke(this, null);
        }
        [RelayCommand]
        private async Task ChangeLocation()
        {
            await this.NavigateModal<TheatersViewModel>(true);
            Analytics.MeasureEvent(Services.AnalyticsActions.HomeLocationDisplayChangeTapped);
            TrackTealiumHomeLocationChange();
        }
        [RelayCommand]
        private async Task TitleClick()
        {
            // With a selected theater, the title switches to the Theaters tab; otherwise it opens
            // the same picker as ChangeLocation.
            if(MobileApp.Instance.SelectedTheater != null)
            {
                SetActiveTab(MainPageTab.Theaters);
                Analytics.MeasureEvent(Services.AnalyticsActions.HomeLocationGoToTheaterTapped);
            }
            else
            {
                await this.NavigateModal<TheatersViewModel>(true);
                Analytics.MeasureEvent(Services.AnalyticsActions.HomeLocationDisplayChangeTapped);
            }
        }
        private void TrackTealiumHomeLocationChange()
        {
            var tealiumPayload = new Dictionary<string, object>();
            tealiumPayload.SafeAdd("home_location_interaction", "change");
            TealiumService.TrackEvent("home_location_change", tealiumPayload);
        }
    }
}

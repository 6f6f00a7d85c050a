/*
 * Finds theaters near a GPS position or a ZIP code, shows them as TheaterItemViewModel entries in
 * NearbyTheaters, and switches the screen between a search panel, a result list and a try-again
 * state. Initialize sets the title text for the current mode and, in nearby mode, reloads from the
 * last search saved on MobileApp.Instance. Both LoadNearby overloads start a client request and
 * pass the task to one shared helper, which awaits it, rebuilds the list and sets visibility; they
 * then save the search back to MobileApp.Instance. RequestLocation and SearchByZipCode run a
 * search and, when theaters come back, notify listeners through the LocationUpdated event and
 * WeakReferenceMessenger messages. The constructor subscribes to Account's favorite-toggle event
 * and Stop unsubscribes, so Stop must run when the screen is discarded.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LocateSearchTheatersViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Sent inside every LocationUpdatedMessage so receivers can tell which context raised it;
        /// null when the constructor default is used.
        /// </summary>
        private Type _callingContextType;

        [ObservableProperty]
        private TheaterItemNavigationMode _theaterItemNavigationMode;

        [ObservableProperty]
        private bool _showTheaterDetails;

        /// <summary>
        /// Passed to the client as the request limit and applied again with Take when the list is
        /// built.
        /// </summary>
        [ObservableProperty]
        private int _maxResults;

        [ObservableProperty]
        private bool _searchVisible;

        [ObservableProperty]
        private bool _theaterListVisible;

        [ObservableProperty]
        private string _searchSectionTitleText;

        [ObservableProperty]
        private string _sectionTitleText;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ShowMessage))]
        private string _messageText;

        [ObservableProperty]
        private LocateSearchTheaterMode _searchTheaterMode;

        [ObservableProperty]
        private ObservableCollection<TheaterItemViewModel> _nearbyTheaters;

        [ObservableProperty]
        private string _zipCode;

        /// <summary>
        /// Recomputed when MessageText changes. The helper sets MessageText after replacing the
        /// list, so a zero-result search for 90210 shows "No theatres found near 90210".
        /// </summary>
        public bool ShowMessage => NearbyTheaters.Count == 0 && !string.IsNullOrEmpty(MessageText);

        private ITheaterClient _theaterClient;

        /// <summary>
        /// Raised only by the InvokeLocationUpdated overloads, which run in SearchOnly mode after a
        /// search returns theaters.
        /// </summary>
        public event EventHandler<LocationUpdatedEventArgs> LocationUpdated;

        /// <param name="callingContextType">The type that receives the location updated message.</param>
        public LocateSearchTheatersViewModel(int maxResults = 5, LocateSearchTheaterMode searchTheaterMode = LocateSearchTheaterMode.SearchNearByTheaters, Type callingContextType = null)
        {
            _theaterClient = ServiceHelper.GetService<ITheaterClient>();
            SearchTheaterMode = searchTheaterMode;
            MaxResults = maxResults;
            SearchSectionTitleText = "";
            NearbyTheaters = new ObservableCollection<TheaterItemViewModel>();
            // Called again each time the helper swaps in a new collection instance.
            MakeThreadSafe(NearbyTheaters);
            // The singleton keeps a delegate pointing at this instance until Stop removes it.
            Account.Instance.FavoriteTheaterToggled += OnFavoriteTheaterToggled;
            _callingContextType = callingContextType;

            //Included these values in case the TryAgainCommand is run for some reason. It would only be run if the LoadNearby method fails, and therefore we don't want to display an empty or default message.
            TryAgainHeaderText = "Unable to download theatres";
            TryAgainHelpText = "Make sure you have a valid connection. Pull to refresh or tap Try Again";
        }

        /// <summary>
        /// Without a command, a failed load hides both panels but never sets ShowTryAgain.
        /// </summary>
        public void SetTryAgainCommand(ICommand tryAgainCommand)
        {
            TryAgainCommand = tryAgainCommand;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // A saved search shows the list and no saved search shows the search panel; while
            // ShowTryAgain is set, both stay hidden.
            var theaterSelected = MobileApp.Instance.HasSearchedLocation;
            TheaterListVisible = (theaterSelected && !ShowTryAgain);
            SearchVisible = (TheaterListVisible == false && !ShowTryAgain);

            // Any mode other than these two leaves the titles and flags unchanged.
            switch (SearchTheaterMode)
            {
                case LocateSearchTheaterMode.SearchOnly:
                    SearchSectionTitleText = "Find Showtimes Near You";
                    ShowTheaterDetails = false;
                    break;
                case LocateSearchTheaterMode.SearchNearByTheaters:
                    TheaterItemNavigationMode = TheaterItemNavigationMode.New;
                    SearchSectionTitleText = "Find Theatres Near You";
                    ShowTheaterDetails = false;
                    if (TheaterListVisible)
                    {
                        // Checked in order: device GPS, then the stored location, then the ZIP
                        // code. The first two need a last mode of GeoLocation. If no branch
                        // matches, the list stays visible but empty.
                        if (MobileApp.Instance.HasGpsLocation && MobileApp.Instance.LastSearchedMode == MobileApp.LastSearchMode.GeoLocation)
                        {
                            await LoadNearby(MobileApp.Instance.GpsLatitude.Value, MobileApp.Instance.GpsLongitude.Value, "You");
                        }
                        else if (MobileApp.Instance.HasLocation && MobileApp.Instance.LastSearchedMode == MobileApp.LastSearchMode.GeoLocation)
                        {
                            // The label becomes the selected theater's ZIP when one exists, else
                            // "You", as in "Theatres Near You".
                            var nearbyValue = MobileApp.Instance.SelectedTheater != null ? MobileApp.Instance.SelectedTheater.ZipCode : "You";
                            await LoadNearby(MobileApp.Instance.Latitude.Value, MobileApp.Instance.Longitude.Value, nearbyValue);
                        }
                        else if (!string.IsNullOrEmpty(MobileApp.Instance.LastSearchedZipCode) && MobileApp.Instance.LastSearchedMode == MobileApp.LastSearchMode.ZipCode)
                        {
                            await LoadNearby(MobileApp.Instance.LastSearchedZipCode);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Releases memory related to events.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            Account.Instance.FavoriteTheaterToggled -= OnFavoriteTheaterToggled;
        }

        /// <summary>
        /// The location and mode are saved after the helper returns. The helper catches its own
        /// failures, so they are saved even when the request failed.
        /// </summary>
        public async Task LoadNearby(float latitude, float longitude, string nearbyValue, int radius = 50)
        {
            try
            {
                // The request task is awaited inside the helper, not here.
                var getTheaters = _theaterClient.SearchByGeoCoordinatesAsync(latitude, longitude, radius, MaxResults);
                await LoadNearbyTheatersHelperAsync(getTheaters, $"Theatres Near {nearbyValue}", $"No theatres found near you");
                MobileApp.Instance.SetSelectionLocation(latitude, longitude);
                MobileApp.Instance.LastSearchedMode = MobileApp.LastSearchMode.GeoLocation;
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        public async Task LoadNearby(string zipCode, int radius = 50)
        {
            try
            {
                var getTheaters = _theaterClient.SearchByCityStateZipAsync(zipCode, radius, MaxResults);
                await LoadNearbyTheatersHelperAsync(getTheaters, $"Theatres Near {zipCode}", $"No theatres found near {zipCode}");
                MobileApp.Instance.LastSearchedZipCode = zipCode;
                MobileApp.Instance.LastSearchedMode = MobileApp.LastSearchMode.ZipCode;
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        /// <summary>
        /// If Data is null, reading Theaters throws and ends in the catch below. If Theaters is
        /// null, the previous list is kept, but the title and message are still updated.
        /// </summary>
        private async Task LoadNearbyTheatersHelperAsync(Task<BaseResponse<TheaterSearchResults>> getTheaters, string sectionTitleText, string messageText)
        {
            IsBusy = true;
            ShowTryAgain = false;

            try
            {
                var response = await getTheaters;
                if (response.Data.Theaters != null)
                {
                    // Each item copies the current ShowTheaterDetails, navigation mode and
                    // InModalNavigation, so these must be set before loading, as Initialize does.
                    var items = response.Data.Theaters.Take(MaxResults).Select(theater => new TheaterItemViewModel(theater, ShowTheaterDetails, TheaterItemNavigationMode) { InModalNavigation = InModalNavigation });
                    NearbyTheaters = new ObservableCollection<TheaterItemViewModel>(items);
                    MakeThreadSafe(NearbyTheaters);
                }
                // Generated setters skip equal values, so clearing first makes a repeated title
                // such as "Theatres Near You" raise a change again.
                SectionTitleText = string.Empty;
                SectionTitleText = sectionTitleText;
                TheaterListVisible = true;
                SearchVisible = false;
                // Set after the list is replaced, so ShowMessage reads the new count.
                MessageText = messageText;
            }
            catch (Exception)
            {
                // The try-again state appears only when SetTryAgainCommand has supplied a command.
                if (TryAgainCommand != null)
                {
                    ShowTryAgain = true;
                    IsBusy = false;
                }

                TheaterListVisible = false;
                SearchVisible = false;
            }
            finally
            {
                IsBusy = false;
                // Raises a TheaterListVisible change on every path, even when its value did not
                // change.
                RaisePropertyChanged("TheaterListVisible");
            }
        }

        /// <summary>
        /// A failure to open the device settings is shown as an alert instead of being thrown.
        /// </summary>
        [RelayCommand]
        private void OpenSettings()
        {
            try
            {
                IsBusy = true;
                AppInfo.ShowSettingsUI();
            }
            catch (Exception e)
            {
                HandleException(e, "Can't open settings", false, TalvabexViewModel.HandleExceptionType.ShowAlert);
            }
            finally
            {
                IsBusy = false;
            }
        }

        [RelayCommand]
        private async Task RequestLocation()
        {
            try
            {
                // A null location does nothing. Any exception is logged, and IsBusy is cleared in
                // finally.
                IsBusy = true;
                var locationService = new LocationServices();
                var location = await locationService.GetDeviceLocation();

                if (location != null)
                {
                    // The device coordinates are doubles, but the app stores and searches with
                    // floats.
                    MobileApp.Instance.SetGpsLocation((float)location.Latitude, (float)location.Longitude);
                    MobileApp.Instance.LastSearchedMode = MobileApp.LastSearchMode.GeoLocation;

                    await LoadNearby((float)location.Latitude, (float)location.Longitude, "You");
                    // Listeners are told only when theaters come back. In SearchOnly mode the
                    // event is raised and the message is sent; in other modes only the message is
                    // sent.
                    if (NearbyTheaters.Count > 0)
                    {
                        TheaterListVisible = true;
                        if (SearchTheaterMode == LocateSearchTheaterMode.SearchOnly)
                        {
                            InvokeLocationUpdated((float)location.Latitude, (float)location.Longitude);
                        }
                        else
                        {
                            SendMessageForLocationUpdated();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// LoadNearby already saves the ZIP and mode; here they are saved again only when results
        /// exist.
        /// </summary>
        [RelayCommand]
        private async Task SearchByZipCode(string zipCode)
        {
            await LoadNearby(zipCode);

            if (NearbyTheaters.Count > 0)
            {
                MobileApp.Instance.LastSearchedZipCode = zipCode;
                MobileApp.Instance.LastSearchedMode = MobileApp.LastSearchMode.ZipCode;

                if (SearchTheaterMode == LocateSearchTheaterMode.SearchOnly)
                {
                    // In SearchOnly mode the list is hidden and the result goes to listeners
                    // instead.
                    TheaterListVisible = false;
                    InvokeLocationUpdated(zipCode);
                }
                else
                {
                    TheaterListVisible = true;
                }
            }
        }

        private async Task HandleNotSupportedOnDevice()
        {
            await Application.Current.MainPage.DisplayAlert(string.Empty, "We were unable to determine your location. Please search by ZIP code.", "Ok");
        }

        private async Task HandlePermissionsNotEnabledOnDevice()
        {
            var update = await Application.Current.MainPage.DisplayAlert(string.Empty, "Access to your location is currently disabled. Please update your settings, and turn on Location Services.", "Update Settings", "Cancel");
            // OpenSettings runs only when the user taps "Update Settings".
            if (update) OpenSettings();
        }

        /// <summary>
        /// The event fires only if someone subscribed, but ZipCodeUpdatedMessage is sent every
        /// time.
        /// </summary>
        private void InvokeLocationUpdated(string zipCode)
        {
            if (LocationUpdated != null)
            {
                var args = new LocationUpdatedEventArgs();
                args.ZipCode = zipCode;
                args.DetailsMode = MovieDetailMode.ZipCode;
                LocationUpdated(this, args);
            }

            WeakReferenceMessenger.Default.Send(new ZipCodeUpdatedMessage(zipCode));
        }

        /// <summary>
        /// The coordinate variant raises the event, then sends LocationUpdatedMessage carrying the
        /// calling context type.
        /// </summary>
        private void InvokeLocationUpdated(float lat, float lon)
        {
            if (LocationUpdated != null)
            {
                var args = new LocationUpdatedEventArgs();
                args.Latitude = lat;
                args.Longitude = lon;
                args.DetailsMode = MovieDetailMode.GeoCoordinates;
                LocationUpdated(this, args);
            }

            SendMessageForLocationUpdated();
        }

        public void SendMessageForLocationUpdated()
        {
            WeakReferenceMessenger.Default.Send(new LocationUpdatedMessage(_callingContextType));
        }

        private void OnFavoriteTheaterToggled(object sender, FavoriteTheaterToggledArgs e)
        {
            // Matches on theater Id. It skips the item that raised the toggle, refreshes the
            // IsFavorite binding on the matching entry in this list, and saves that theater's ZIP
            // as the last search in ZipCode mode.
            var theater = NearbyTheaters.Where(x => x.Theater.Id == e.Theater.Id).FirstOrDefault();

            if (theater != null && !theater.Equals(e.Sender))
            {
                theater.RaisePropertyChanged("IsFavorite");

                MobileApp.Instance.LastSearchedZipCode = theater.Theater.ZipCode;
                MobileApp.Instance.LastSearchedMode = MobileApp.LastSearchMode.ZipCode;
            }
        }
    }
}

using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces
{
    /// <summary>
    /// Synchronous contract for the app's page models and push-notification device registration;
    /// every method wraps its result in BaseResponse. The page-model methods all take a theaterId,
    /// and all but MoviesPageModel also take a showDate that filters the showtimes returned.
    /// UnifiedSearchResultsModel takes no coordinates; per its summary it uses a geo location
    /// determined beforehand, and it searches movies only when at least one theater was found.
    /// Device registration is keyed by the deviceId string. RegisterMobileDevice accepts a whole
    /// MobileRegistration, while each Update method changes one group of fields for a device: the
    /// owning customer, the location or the platform and notification settings. Each Update returns
    /// the full saved registration, so the caller can replace its local copy rather than merge.
    /// customerId, latitude and longitude are nullable on those updates. UnregisterMobileDevice
    /// returns only a bool, not the registration.
    /// </summary>
    public interface IMobile
    {
        /// <summary>
        /// Return MoviesPageModel object containing all info needed to render the Movies page with the featured movies, coming next movies, all movies, and
        /// theater specific showtimes.
        /// </summary>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <returns>BaseResponse<MoviesPageModel> containing all theater, featured movies and coming next movie information for the given theater.</returns>
        BaseResponse<MoviesPageModel> MoviesPageModel(int theaterId);

        /// <summary>
        /// Return TheaterHomePageModel object containing all info needed to render the theater home page.
        /// </summary>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <param name="showDate">The date/time value of the date to filter the showtimes by.</param>
        /// <returns>BaseResponse<TheaterHomePageModel> containing all theater and promotion information needed to render the mobile version of the theater home page.</returns>
        BaseResponse<TheaterHomePageModel> TheaterHomePageModel(int theaterId, DateTime showDate);

        /// <summary>
        /// Return TheaterDetailsPageModel object containing all info needed to render the theater details page.
        /// </summary>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <param name="showDate">The date/time value of the date to filter the showtimes by.</param>
        /// <returns>BaseResponse<TheaterDetailsPageModel> containing all theater and promotion information needed to render the mobile version of the theater details page.</returns>
        BaseResponse<TheaterDetailsPageModel> TheaterDetailsPageModel(int theaterId, DateTime showDate);

        /// <summary>
        /// Return MovieDetailsPageModel object containing all info needed to render the movie details page.
        /// </summary>
        /// <param name="movieId">The unique CDA movie identifier of the movie.</param>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <param name="showDate">The date/time value of the date to filter the showtimes by.</param>
        /// <returns>BaseResponse<MovieDetailsPageModel> containing all theater and promotion information needed to render the mobile version of the movie details page.</returns>
        BaseResponse<MovieDetailsPageModel> MovieDetailsPageModel(int movieId, int theaterId, DateTime showDate);

        /// <summary>
        /// Return a UnifiedSearchResultsModel object containing matching theaters and movies for the given set of radius/criteria parameters.  If at least one available
        /// theater was located either by the search terms parameter or the radius based on a geo location ahead of time then the available movies for that theater will
        /// be searched for matches for the search terms otherwise it will not be searched.
        /// </summary>
        /// <param name="searchTerms">The terms which will be searched along with the already determined geo location(if any).</param>
        /// <param name="radius">The radius which will be used to search for nearby theaters.</param>
        /// <param name="maxResults">Maximum # of results to return.</param>
        /// <returns>BaseResponse<UnifiedSearchResultsModelv2> containing both theater and movie related information.</returns>
        BaseResponse<UnifiedSearchResultsModelv2> UnifiedSearchResultsModel(string searchTerms, float radius, int maxResults);

        /// <summary>
        /// Return the ConfigSettings object containing splash images, app version value and tour locations for the given platform.
        /// </summary>
        /// <param name="platformId">The unique CDA platform id value as defined in the app setting section.</param>
        /// <returns>BaseResponse<ConfigSettings> containing all app configuration settings for this platform.</returns>
        BaseResponse<ConfigSettings> Configuration(int platformId);

        /// <summary>
        /// Register this mobile device to receive push notifications.
        /// </summary>
        /// <param name="mobileRegistration">MobileRegistration object containing all of the details required to register this mobile device.</param>
        /// <returns>BaseResponse<MobileRegistration> containing the saved device registration information.</returns>
        BaseResponse<MobileRegistration> RegisterMobileDevice(MobileRegistration mobileRegistration);

        /// <summary>
        /// Update the mobile registration for the given device with the specified customer identifier.
        /// </summary>
        /// <param name="deviceId">The UDID unique identifier for the registered device.</param>
        /// <param name="customerId">The unique CDA customer identifier to assign this registered device to.</param>
        /// <returns>BaseResponse<MobileRegistration> containing the updated device registration information.</returns>
        BaseResponse<MobileRegistration> UpdateMobileRegistrationUser(string deviceId, int? customerId);

        /// <summary>
        /// Update the mobile registration for the given device with the specified geo location data.
        /// </summary>
        /// <param name="deviceId">The UDID unique identifier for the registered device.</param>
        /// <param name="latitude">Latitude value as a nullable float.</param>
        /// <param name="longitude">Longitude value as a nullable float.</param>
        /// <returns>BaseResponse<MobileRegistration> containing the updated device registration information.</returns>
        BaseResponse<MobileRegistration> UpdateMobileRegistrationLocation(string deviceId, float? latitude, float? longitude);

        /// <summary>
        /// Update the mobile registration for the given device with the specified platform and push notification settings.
        /// </summary>
        /// <param name="deviceId">The UDID unique identifier for the registered device.</param>
        /// <param name="platformId">ID for the platform of the app.</param>
        /// <param name="enablePushNotifications">User notification preference to receive push notifications.</param>
        /// <param name="appVersionNumber">Version number for the app currently installed.</param>
        /// <returns>BaseResponse<MobileRegistration> containing the updated device registration information.</returns>
        BaseResponse<MobileRegistration> UpdateMobileRegistrationDeviceSettings(string deviceId, int platformId, bool enablePushNotifications, string appVersionNumber);

        /// <summary>
        /// Unregister the mobile registration for the given device.
        /// </summary>
        /// <param name="deviceId">The UDID unique identifier for the registered device.</param>
        /// <returns>BaseResponse<bool> indicating whether the operation was successful or not.</returns>
        BaseResponse<bool> UnregisterMobileDevice(string deviceId);
    } // interface
}

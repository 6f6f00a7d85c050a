namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces
{
    /// <summary>
    /// Each method here has an async counterpart in ITheaterClient with the same parameters and
    /// return type; change both together so the client and this contract stay in step. Both
    /// searches return TheaterSearchResults and cap the count with maxResults, so callers can treat
    /// their results alike.
    /// </summary>
    public interface ITheater
    {
        /// <summary>
        /// Search for matching theaters based on the provided criteria.
        /// </summary>
        /// <param name="cityStateZip">The location to find matching theaters around.</param>
        /// <param name="radius">The radius to search within when trying to locate a match for the given location.</param>
        /// <returns>BaseResponse<TheaterSearchResults> containing all of the information.</returns>
        BaseResponse<TheaterSearchResults> SearchByCityStateZip(string cityStateZip, float radius, int maxResults);

        /// <summary>
        /// Search for matching theaters based on the provided criteria.
        /// </summary>
        /// <param name="lat">Geographic latitude value to find matching theaters around.</param>
        /// <param name="lon">Geographic longitude value to find matching theaters around.</param>
        /// <param name="radius">The radius to search within when trying to locate a match for the given location.</param>
        /// <returns>BaseResponse<TheaterSearchResults> containing all of the information.</returns>
        BaseResponse<TheaterSearchResults> SearchByGeoCoordinates(float lat, float lon, float radius, int maxResults);

        /// <summary>
        /// Return theater amnetities specified by theater guid and amenies that are universal to all theaters.
        /// </summary>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <returns>BaseResponse<TheaterAmenitiesModel> containing all of the information.</returns>
        BaseResponse<TheaterAmenitiesModel> Amenities(int theaterId);

        /// <summary>
        /// Return the basic theater information such as theater id, guid and name for the given theater.
        /// </summary>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <returns>BaseResponse<BasicTheater> object containing basic theater information for the theater id specified.</returns>
        BaseResponse<BasicTheater> Get(int theaterId);
    }
}

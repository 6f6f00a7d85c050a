/*
 * Declares the asynchronous theater calls: finding theaters by place text or coordinates, then
 * per-theater details, amenities, featured movies, promos, show dates, showtimes, bulletins and
 * go-now showtimes. Every call returns a task wrapping a BaseResponse.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces
{
    public interface ITheaterClient
    {
        Task<BaseResponse<TheaterSearchResults>> SearchByCityStateZipAsync(string cityStateZip, float radius, int maxResults);

        Task<BaseResponse<TheaterSearchResults>> SearchByGeoCoordinatesAsync(float lat, float lon, float radius, int maxResults);

        Task<BaseResponse<TheaterAmenitiesModel>> AmenitiesAsync(int theaterId);

        Task<BaseResponse<BasicTheater>> GetAsync(int theaterId);

        /// <summary>
        /// Omitting customerId passes -1, not null, though an explicit null is still accepted.
        /// </summary>
        Task<BaseResponse<FeaturedMoviesModel>> FeaturedMoviesAsync(int theaterId, int? customerId = -1);

        Task<BaseResponse<List<PromoAd>>> TheaterPromosAsync(int theaterId, int? customerId = -1);

        Task<BaseResponse<List<System.DateTime>>> ShowDatesForTheaterAsync(int theaterId);

        Task<BaseResponse<List<System.DateTime>>> ShowDatesForMovieAsync(int theaterId, int movieId);

        /// <summary>
        /// Returns a task despite lacking the Async suffix, as GetGoNowShowtimes does, so callers
        /// must await it.
        /// </summary>
        Task<BaseResponse<TheaterShowTimes>> TheaterShowTimes(int theaterId, System.DateTime showDate);

        Task<BaseResponse<List<Bulletin>>> GetTheaterBulletinsAsync(int theaterId);

        Task<BaseResponse<List<GoNowShowtime>>> GetGoNowShowtimes(int theaterId);
    }
}

/*
 * Declares the asynchronous movie-level operations: movie details, promos, showtimes for a
 * selected theater or for nearby theaters by zip code or coordinates, show dates, URL-title
 * lookup, bulletins and the hot-movie panel. Every call returns a Task of BaseResponse<T>.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces
{
    public interface IMovieClient
    {
        Task<BaseResponse<TrailerShowtimesModel>> TrailerShowtimes(int movieId, int theaterId, DateTime showDate);
        Task<BaseResponse<Movie>> MovieAsync(int movieId);
        /// <summary>
        /// The parameters are nullable ints with default -1. Omitting them yields -1, while a
        /// caller can still pass null explicitly, so the two cases can differ.
        /// </summary>
        Task<BaseResponse<List<PromoAd>>> MoviePromosAsync(int movieId, int? theaterId = -1, int? customerId = -1);
        Task<BaseResponse<MovieShowTimes>> SelectedTheaterMovieShowtimes(int movieId, int theaterId, DateTime showDate);
        /// <summary>
        /// By default includeShowtimesForPassedInTheater is false.
        /// </summary>
        Task<BaseResponse<List<MovieShowTimes>>> NearByTheatersMovieShowtimes(int movieId, DateTime showDate, int theaterId, bool includeShowtimesForPassedInTheater = false);
        Task<BaseResponse<List<MovieShowTimes>>> NearByShowTimesByZip(int movieId, DateTime showDate, string zipCode);
        Task<BaseResponse<List<MovieShowTimes>>> NearByShowTimesByGeoCoordinates(int movieId, DateTime showDate, float lat, float lon);
        Task<BaseResponse<int>> GetNearestTheaterIdByGeoCoordinates(float lat, float lon);
        Task<BaseResponse<List<DateTime>>> MovieShowDatesByZip(int movieId, string zipCode);
        /// <summary>
        /// Omitting the coordinates sends 0 and 0, which cannot be told apart from an explicit 0,
        /// 0.
        /// </summary>
        Task<BaseResponse<List<DateTime>>> MovieShowDatesByGeoLocation(int movieId, float lat = 0, float lon = 0);

        Task<BaseResponse<int>> GetMovieIdFromUrlTitle(string urlMovieTitle);
        Task<BaseResponse<Bulletin>> GetMovieBulletin(int movieId);

        Task<BaseResponse<MovieMini>> GetHotMoviePanel();
    }
}

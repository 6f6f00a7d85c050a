/*
 * Builds request paths for movie detail endpoints, including showtimes, promos, show dates,
 * nearest theater, bulletins and the hot movie panel, and passes each to the inherited
 * InvokeMethodAsync. Dates go through the ToUrlString extension, and coordinates are written with
 * the invariant culture. Only MoviePromosAsync chooses between routes; every other method maps to
 * one fixed route.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using System.Threading.Tasks;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Extensions;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
	public class MovieClient : HttpServiceClient, IMovieClient
	{
		public MovieClient(bool useMoviesController = false)
		{
            ServiceUrl = "Base/Movie/";
		}

        public Task<BaseResponse<TrailerShowtimesModel>> TrailerShowtimes(int movieId, int theaterId, DateTime showDate)
        {
            return InvokeMethodAsync<TrailerShowtimesModel>(ServiceMethod.GET, $"TrailerShowtimes/{movieId}/{theaterId}/{showDate.ToUrlString()}");
        } 

        public Task<BaseResponse<Movie>> MovieAsync(int movieId)
        {
            return InvokeMethodAsync<Movie>(ServiceMethod.GET, $"Movie/{movieId}");
        }

        public Task<BaseResponse<List<PromoAd>>> MoviePromosAsync(int movieId, int? theaterId = -1, int? customerId = -1)
        {

            // When CheckCacheabilityHandler returns false for EnableOptimizedCacheCalls, the route
            // carries both theaterId and customerId. The default -1 is written as "-1", and a null
            // leaves an empty segment.
            if (!CheckCacheabilityHandler(EnableOptimizedCacheCalls))
            {                 
                return InvokeMethodAsync<List<PromoAd>>(ServiceMethod.GET, $"MoviePromos/{movieId}/{theaterId}/{customerId}");            
            }
            else
            {
                // Otherwise theaterId is dropped. A positive customer id picks the per-customer
                // route, e.g. movie 7 and customer 42 give "MoviePromosV2/7/42", while null, zero
                // or -1 falls to "MoviePromosCS/7", which carries only the movie id.
                if (customerId.HasValue && customerId.Value > 0)
                {
                    return InvokeMethodAsync<List<PromoAd>>(ServiceMethod.GET, $"MoviePromosV2/{movieId}/{customerId}");
                }
                else
                {
                    return InvokeMethodAsync<List<PromoAd>>(ServiceMethod.GET, $"MoviePromosCS/{movieId}");
                }

            }

        }

        public Task<BaseResponse<MovieShowTimes>> SelectedTheaterMovieShowtimes(int movieId, int theaterId, DateTime showDate)
        {
            return InvokeMethodAsync<MovieShowTimes>(ServiceMethod.GET, $"MovieShowTimes/{movieId}/{theaterId}/{showDate.ToUrlString()}");                
        }

        public Task<BaseResponse<List<MovieShowTimes>>> NearByTheatersMovieShowtimes(int movieId, DateTime showDate, int theaterId, bool includeShowtimesForPassedInTheater = false)
        {
            // The route order differs from the parameter order: the date comes before the theater
            // id, and the flag is written as "True" or "False".
            return InvokeMethodAsync<List<MovieShowTimes>>(ServiceMethod.GET, $"NearByShowTimesByTheater/{movieId}/{showDate.ToUrlString()}/{theaterId}/{includeShowtimesForPassedInTheater}");
        }

        public Task<BaseResponse<List<MovieShowTimes>>> NearByShowTimesByZip(int movieId, DateTime showDate, string zipCode)
        {
            return InvokeMethodAsync<List<MovieShowTimes>>(ServiceMethod.GET, $"NearByShowTimesByZip/{movieId}/{showDate.ToUrlString()}/{zipCode}");
        }

        public Task<BaseResponse<List<MovieShowTimes>>> NearByShowTimesByGeoCoordinates(int movieId, DateTime showDate, float lat, float lon)
        {
            // Floats are written with the invariant culture, so the decimal separator is always
            // a point.
            return InvokeMethodAsync<List<MovieShowTimes>>(ServiceMethod.GET, $"NearByShowTimesByGeoCoordinates/{movieId}/{showDate.ToUrlString()}/{lat.ToString(CultureInfo.InvariantCulture)}/{lon.ToString(CultureInfo.InvariantCulture)}/");
        }

        public Task<BaseResponse<int>> GetNearestTheaterIdByGeoCoordinates(float lat, float lon)
        {
            return InvokeMethodAsync<int>(ServiceMethod.GET, $"GetNearestTheaterIdByGeoCoordinates/{lat.ToString(CultureInfo.InvariantCulture)}/{lon.ToString(CultureInfo.InvariantCulture)}/");
        }

        public Task<BaseResponse<List<DateTime>>> MovieShowDatesByZip(int movieId, string zipCode)
        {
            // The zip code is inserted exactly as given, and the path keeps its trailing slash.
            return InvokeMethodAsync<List<DateTime>>(ServiceMethod.GET, $"MovieShowDatesByZip/{movieId}/{zipCode}/");
        }

        public Task<BaseResponse<List<DateTime>>> MovieShowDatesByGeoLocation(int movieId, float lat = 0, float lon = 0 )
        {
            // With the default coordinates the path ends in "0/0/".
            return InvokeMethodAsync<List<DateTime>>(ServiceMethod.GET, $"MovieShowDatesByGeoLocation/{movieId}/{lat.ToString(CultureInfo.InvariantCulture)}/{lon.ToString(CultureInfo.InvariantCulture)}/");
        }


        public Task<BaseResponse<int>> GetMovieIdFromUrlTitle(string urlMovieTitle)
        {
            // The title is appended exactly as given with no encoding, and a null title yields
            // just "GetMovie/".
            return InvokeMethodAsync<int>(ServiceMethod.GET, $"GetMovie/" + urlMovieTitle);
        }
        public Task<BaseResponse<Bulletin>> GetMovieBulletin(int movieId)
        {
            return InvokeMethodAsync<Bulletin>(ServiceMethod.GET, $"MovieBulletin/{movieId}");
        }

        public Task<BaseResponse<MovieMini>> GetHotMoviePanel()
        {
            return InvokeMethodAsync<MovieMini>(ServiceMethod.GET, $"GetHotMoviePanel");
        }

   
    }
}

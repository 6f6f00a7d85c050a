/*
 * Client for theater lookups under Base/Theater/, deriving from HttpServiceClient directly. Each
 * method builds a relative path from its arguments and calls the inherited InvokeMethodAsync with
 * a GET and no body. Floats are written with the invariant culture, and dates are formatted by
 * ToUrlString. The featured-movie and promo calls pick between a per-customer path and a shared
 * path ending in CS, based on the customer id and the EnableOptimizedCacheCalls check.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using static Lanrovo.Web.Umbraco.Mobile.ApiClients.HttpServiceClient;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
    public class TheaterClient : HttpServiceClient, ITheaterClient
    {
        public TheaterClient()
        {
            ServiceUrl = "Base/Theater/";
        }

        public Task<BaseResponse<TheaterSearchResults>> SearchByCityStateZipAsync(string cityStateZip, float radius, int maxResults)
        {
            // Only spaces are trimmed from the search text, and it is not escaped here, so it
            // enters the path as given.
            return InvokeMethodAsync<TheaterSearchResults>(ServiceMethod.GET, $"SearchByCityStateZip/{cityStateZip.Trim(' ')}/{radius.ToString(CultureInfo.InvariantCulture)}/{maxResults}", null, true);
        }

        public Task<BaseResponse<TheaterSearchResults>> SearchByGeoCoordinatesAsync(float lat, float lon, float radius, int maxResults)
        {
            // With the invariant culture a latitude of 40.5 is written as 40.5, even where the
            // current culture uses a decimal comma.
            return InvokeMethodAsync<TheaterSearchResults>(ServiceMethod.GET, $"SearchByGeoCoordinates/{lat.ToString(CultureInfo.InvariantCulture)}/{lon.ToString(CultureInfo.InvariantCulture)}/{radius.ToString(CultureInfo.InvariantCulture)}/{maxResults}", null, true);
        }

        public Task<BaseResponse<TheaterAmenitiesModel>> AmenitiesAsync(int theaterId)
        {
            return InvokeMethodAsync<TheaterAmenitiesModel>(ServiceMethod.GET, $"Amenities/{theaterId}", null, true);
        }

        public Task<BaseResponse<BasicTheater>> GetAsync(int theaterId)
        {
            // The theater id alone forms the path, so the request goes to Base/Theater/ followed
            // by the id.
            return InvokeMethodAsync<BasicTheater>(ServiceMethod.GET, $"{theaterId}", null, true);
        }

        public Task<BaseResponse<FeaturedMoviesModel>> FeaturedMoviesAsync(int theaterId, int? customerId = -1)
        {
            // && binds before ||, so the per-customer path is taken when a positive customer id is
            // given or when the check is off. For example, customer 42 goes to
            // FeaturedMovies/{theaterId}/42, while the default -1, or null, with the check on goes
            // to FeaturedMoviesCS/{theaterId} with no customer.
            if (customerId.HasValue && customerId.Value > 0 || !CheckCacheabilityHandler(EnableOptimizedCacheCalls))
            {
                // When the check is off and the customer id is null, -1 is sent in its place.
                return InvokeMethodAsync<FeaturedMoviesModel>(ServiceMethod.GET, $"FeaturedMovies/{theaterId}/{customerId ?? -1}", null, true);
            }
            return InvokeMethodAsync<FeaturedMoviesModel>(ServiceMethod.GET, $"FeaturedMoviesCS/{theaterId}", null, true);
        }

        public Task<BaseResponse<List<PromoAd>>> TheaterPromosAsync(int theaterId, int? customerId = -1)
        {
            // The same choice as FeaturedMoviesAsync: a positive customer id, or the check off,
            // selects TheaterPromos with the customer; otherwise the call goes to TheaterPromosCS.
            if (customerId.HasValue && customerId.Value > 0 || !CheckCacheabilityHandler(EnableOptimizedCacheCalls))
            {
                return InvokeMethodAsync<List<PromoAd>>(ServiceMethod.GET, $"TheaterPromos/{theaterId}/{customerId ?? -1}", null, true);
            }
            return InvokeMethodAsync<List<PromoAd>>(ServiceMethod.GET, $"TheaterPromosCS/{theaterId}", null, true);
        }

        public Task<BaseResponse<List<DateTime>>> ShowDatesForTheaterAsync(int theaterId)
        {
            return InvokeMethodAsync<List<DateTime>>(ServiceMethod.GET, $"ShowDates/{theaterId}", null, true);
        }

        public Task<BaseResponse<List<DateTime>>> ShowDatesForMovieAsync(int theaterId, int movieId)
        {
            // Uses the same ShowDates path as the theater-only call, with the movie id added as
            // one more segment.
            return InvokeMethodAsync<List<DateTime>>(ServiceMethod.GET, $"ShowDates/{theaterId}/{movieId}", null, true);
        }

        public Task<BaseResponse<TheaterShowTimes>> TheaterShowTimes(int theaterId, DateTime showDate)
        {
            // ToUrlString sends only the hyphen-separated, unpadded date, so the time of day is
            // not sent.
            return InvokeMethodAsync<TheaterShowTimes>(ServiceMethod.GET, $"TheaterShowTimes/{theaterId}/{showDate.ToUrlString()}", null, true);
        }

        public Task<BaseResponse<List<Bulletin>>> GetTheaterBulletinsAsync(int theaterId)
        {
            return InvokeMethodAsync<List<Bulletin>>(ServiceMethod.GET, $"GetTheaterBulletins/{theaterId}", null, true);
        }

        public Task<BaseResponse<List<GoNowShowtime>>> GetGoNowShowtimes(int theaterId)
        {
            return InvokeMethodAsync<List<GoNowShowtime>>(ServiceMethod.GET, $"GoNowShowTimes/{theaterId}", null, true);
        }
    }
}

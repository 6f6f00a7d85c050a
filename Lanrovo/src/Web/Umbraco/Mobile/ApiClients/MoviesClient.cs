/*
 * Fetches movie listing data by passing fixed route strings to the inherited InvokeMethodAsync:
 * the featured scroller, movies filtered by category alone or together with a zip code or
 * coordinates, the category list and the filter groups. No method keeps state, and category and
 * zip values go into the path unchanged.
 */
using System.Collections.Generic;
using System.Globalization;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using System.Threading.Tasks;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Extensions;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
	public class MoviesClient : HttpServiceClient, IMoviesClient
	{
        public MoviesClient()
		{
			ServiceUrl = "Base/Movies/";
		}

        public Task<BaseResponse<FeaturedScroller>> GetFeaturedScroller()
        {
            return InvokeMethodAsync<FeaturedScroller>(ServiceMethod.GET, "FeaturedScrollerCS");
        } 

        public Task<BaseResponse<Movies>> GetMoviesByCategoryAsync(string category)
        {
            return InvokeMethodAsync<Movies>(ServiceMethod.GET, "MoviesByCategory/" + category);
        }

        public Task<BaseResponse<Movies>> GetMoviesByZipAndCategoryAsync(string zipCode, string category)
        {
            // Plain concatenation turns a null zip or category into an empty segment, so a null
            // zip with category "Action" gives "MoviesByZip//Action".
            return InvokeMethodAsync<Movies>(ServiceMethod.GET, "MoviesByZip/" + zipCode + "/" + category);
        }

        public Task<BaseResponse<Movies>> GetMoviesByGeoCoordinatesAndCategoryAsync(float latitude, float longitude, string category)
        {
            // Floats are written with the invariant culture, so the decimal separator is always
            // a point, as in "12.5".
            return InvokeMethodAsync<Movies>(ServiceMethod.GET, $"MoviesByGeoCoordinates/{latitude.ToString(CultureInfo.InvariantCulture)}/{longitude.ToString(CultureInfo.InvariantCulture)}/{category}");
        }

        public Task<BaseResponse<List<string>>> GetMovieCategoriesAsync()
        {
            return InvokeMethodAsync<List<string>>(ServiceMethod.GET, "MovieCategories/");
        }

        public Task<BaseResponse<Dictionary<string, List<FilterItem>>>> GetMoviesFilters()
        {
            // The result is keyed by string, and each key holds a list of FilterItem.
            return InvokeMethodAsync<Dictionary<string, List<FilterItem>>>(ServiceMethod.GET, "GetMoviesFilters");
        }

    }
}

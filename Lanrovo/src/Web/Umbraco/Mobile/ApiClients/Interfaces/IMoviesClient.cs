/*
 * Declares the asynchronous movie-list operations, each returning a Task of BaseResponse<T>: the
 * featured scroller, movie categories, filters, and movies by category, optionally narrowed by zip
 * code or coordinates.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces
{
    public interface IMoviesClient
    {
        Task<BaseResponse<FeaturedScroller>> GetFeaturedScroller();
        Task<BaseResponse<Movies>> GetMoviesByCategoryAsync(string category);
        Task<BaseResponse<Movies>> GetMoviesByZipAndCategoryAsync(string zipCode, string category);
        Task<BaseResponse<Movies>> GetMoviesByGeoCoordinatesAndCategoryAsync(float latitude, float longitude, string category);
        Task<BaseResponse<List<string>>> GetMovieCategoriesAsync();
        /// <summary>
        /// Filters come back grouped under string keys, each holding a list of FilterItem.
        /// </summary>
        Task<BaseResponse<Dictionary<string, List<FilterItem>>>> GetMoviesFilters();

    }
}

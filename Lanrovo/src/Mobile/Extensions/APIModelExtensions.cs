/*
 * Converts API movie models into other shapes. ToMovieMetaData copies the listed fields of a
 * BasicMovie into a new MovieMetaData, and ToBasicMovieViewModels wraps each BasicMovie in a
 * BasicMovieViewModel that shares the one recommendation engine passed in.
 */
using Lanrovo.Framework.Enums.Concessions;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using ApiModels = Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Extensions
{
    public static class APIModelExtensions
    {
        public static ApiModels.MovieMetaData ToMovieMetaData(this ApiModels.BasicMovie basicMovie)
        {
            // Fields not listed here keep MovieMetaData's defaults; a null basicMovie throws
            // NullReferenceException.
            return new ApiModels.MovieMetaData
            {
                LanrovoId = basicMovie.LanrovoId,
                HiResMoviePosterUrl = basicMovie.HiResMoviePosterUrl,
                Title = basicMovie.Title,
                MpaaRating = basicMovie.MpaaRating,
                FlagVirtualReality = basicMovie.FlagVirtualReality,
                FlagAdvancedTickets = basicMovie.FlagAdvancedTickets,
                RunTime = basicMovie.RunTime,
                Synopsis = basicMovie.Synopsis,
                PrimaryTrailer = basicMovie.PrimaryTrailer,
                PrimaryMovieStill = basicMovie.PrimaryMovieStill
            };
        }

        public static List<BasicMovieViewModel> ToBasicMovieViewModels(this List<BasicMovie> basicMovies, IRecommendationEngine recommendationEngine)
        {
            // The output keeps the input's order and length; an empty list gives an empty list,
            // and a null list throws.
            List<BasicMovieViewModel> viewModels = new List<BasicMovieViewModel>();

            foreach (var movie in basicMovies)
            {
                viewModels.Add(new BasicMovieViewModel(movie, recommendationEngine));
            }

            return viewModels;
        }
    }
}

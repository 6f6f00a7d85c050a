/*
 * Delivers recommended and trending movie lists through callbacks; each list has a Set method to
 * register its callback, a Call method to run it, and its own click-through report.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.Generic;


namespace Lanrovo.Mobile.Services
{
    public delegate void RecommendedMoviesCallback(List<RecommendedMovieItem> movies);

    /// <summary>
    /// Both callbacks share a signature but are distinct delegate types, so one cannot be passed
    /// where the other is expected without wrapping.
    /// </summary>
    public delegate void TrendingMoviesCallback(List<RecommendedMovieItem> movies);

    public interface IRecommendationEngine
    {
        void SetRecommendedMoviesHandler(RecommendedMoviesCallback handler);

        void CallRecommendedMoviesHandler();

        void SetTrendingMoviesHandler(TrendingMoviesCallback handler);

        void CallTrendingMoviesHandler();

        void SendRecommendedMovieClickThru();

        void SendTrendingMovieClickThru();
    }
}

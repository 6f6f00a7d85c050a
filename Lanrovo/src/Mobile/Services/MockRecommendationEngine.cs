namespace Lanrovo.Mobile.Services
{
    public class MockRecommendationEngine : IRecommendationEngine
    {
        /// <summary>
        /// Evaluated on every access through the global app instance, so a settings change applies
        /// from the next call.
        /// </summary>
        static bool IsEnabled => MobileApp.Instance.Settings.EnableRecommendationEngine;

        public MockRecommendationEngine()
        {
        }

        public void CallRecommendedMoviesHandler()
        {
            if (!IsEnabled)
                return;
        }

        public void CallTrendingMoviesHandler()
        {
            if (!IsEnabled)
                return;
        }

        public void SendRecommendedMovieClickThru()
        {
            if (!IsEnabled)
                return;
        }

        public void SendTrendingMovieClickThru()
        {
            if (!IsEnabled)
                return;
        }

        public void SetRecommendedMoviesHandler(RecommendedMoviesCallback handler)
        {
            if (!IsEnabled)
                return;
        }

        public void SetTrendingMoviesHandler(TrendingMoviesCallback handler)
        {
            if (!IsEnabled)
                return;
        }
    }
}

/*
 * Loads the featured movies for a theater, or the general list when no theater is set, and can
 * reorder them using recommended and trending lists that the recommendation engine delivers by
 * callback. The page calls the PreLoad methods after it appears. They register the handlers, stamp
 * a start time and ask the engine to send its lists, and each callback stores its list and sets a
 * fired flag. LoadData then fetches the movies, polls those flags until the time left from each
 * timeout runs out, and moves matching movies to the top. It then publishes the result on the main
 * thread. Stop clears both handlers so the next PreLoad registers them again.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class FeaturedMoviesViewModel : TalvabexViewModel, ITalvabexViewModel<FeaturedMoviesViewModel.Parameters>
    {
        /// <summary>
        /// Replaced with a new list on every update rather than changed in place, so the generated
        /// setter sees a different value and raises change notification.
        /// </summary>
        [ObservableProperty]
        private List<BasicMovieViewModel> _movies;

        /// <summary>
        /// On success this matches ShowFeaturedMoviesTitle, since both come from whether any movies
        /// came back; after a handled failure it stays false while the title is shown.
        /// </summary>
        [ObservableProperty]
        private bool _showFeaturedMovies;

        [ObservableProperty]
        private bool _showFeaturedMoviesTitle;

        /// <summary>
        /// When null, LoadData asks the mobile client for featured movies instead of the theater
        /// client.
        /// </summary>
        public BasicTheater? Theater { get; set; }

        /// <summary>
        /// Resolved only when the engine setting is on at construction; while null, the PreLoad
        /// methods do nothing and Stop has no handlers to clear.
        /// </summary>
        IRecommendationEngine? _recommendationEngine;
        /// <summary>
        /// Holds the list from the most recent recommendations callback; it starts empty, so
        /// integration with no callback yet moves nothing.
        /// </summary>
        List<RecommendedMovieItem>? _recommendedMovies;
        List<RecommendedMovieItem>? _trendingMovies;
        /// <summary>
        /// Both budgets are measured from when the matching PreLoad request started, not from when
        /// LoadData begins waiting.
        /// </summary>
        int _movieRecommendationsTimeoutMilliseconds;
        int _trendingMoviesTimeoutMilliseconds;
        readonly ITheaterClient _theaterClient;
        readonly IMobileClient _mobileClient;
        /// <summary>
        /// Cleared by each PreLoad call, set by the matching callback and polled by the wait loops
        /// to end the wait early.
        /// </summary>
        bool _hasRecommendedMoviesCallbackFired = false;
        bool _hasTrendingMoviesCallbackFired = false;
        DateTime _recommendationRequestStartTime;
        DateTime _trendingMoviesRequestStartTime;
        /// <summary>
        /// Stops the handler from being set again on every PreLoad; LoadData also uses these flags
        /// to decide whether to integrate at all.
        /// </summary>
        bool _hasRegisteredForRecommendations = false;
        bool _hasRegisteredForTrendingMovies = false;
        /// <summary>
        /// Set by PreLoad and cleared by the first wait, so a second LoadData without a new PreLoad
        /// returns from the wait at once.
        /// </summary>
        bool _shouldWaitForRecommendations = false;
        bool _shouldWaitForTrendingMovies = false;

        // Allows us to simply fail fast when accessing the Evergage
        // recommendation engine, instead of having to catch exceptions
        private bool _recommendationEngineEnabled { get => MobileApp.Instance.Settings.EnableRecommendationEngine; }

        /// <summary>
        /// The try-again command and text describe the failure state that LoadData shows when the
        /// featured movies request throws.
        /// </summary>
        public FeaturedMoviesViewModel(
            BasicTheater? theater,
            ICommand tryAgainCommand,
            bool showVerboseTryAgainText)
        {
            Theater = theater;
            TryAgainCommand = tryAgainCommand;
            _theaterClient = ServiceHelper.GetService<ITheaterClient>();
            _mobileClient = ServiceHelper.GetService<IMobileClient>();

            // Gives bindings an empty list, not null, before the first load.
            Movies = new List<BasicMovieViewModel>();

            // The verbose form sets a header plus the longer help text; otherwise only a short
            // help line is set and the header keeps whatever value it already has.
            if (showVerboseTryAgainText)
            {
                TryAgainHeaderText = "Unable to download featured movies";
                TryAgainHelpText = "Make sure you have a valid connection. Pull to refresh or tap Try Again";
            }
            else
            {
                TryAgainHelpText = "Unable to download featured movies";
            }

            // The setting is read again here and in each PreLoad, so the engine is used only if it
            // was on at construction and is still on at call time.
            if (_recommendationEngineEnabled)
            {
                _recommendationEngine = ServiceHelper.GetService<IRecommendationEngine>();
                _recommendedMovies = new List<RecommendedMovieItem>();
                _trendingMovies = new List<RecommendedMovieItem>();
                _movieRecommendationsTimeoutMilliseconds = MobileApp.Instance.Settings.MovieRecommendationsTimeoutMilliseconds;
                _trendingMoviesTimeoutMilliseconds = MobileApp.Instance.Settings.TrendingMoviesTimeoutMilliseconds;
            }
        }

        /// <summary>
        /// A null parameter object keeps the theater passed to the constructor.
        /// </summary>
        public void Prepare(Parameters? parameters)
        {

            if (parameters != null)
            {
                Theater = parameters.Theater;
            }
        }

        // Overrides the base Stop method which is called when leaving this view
        public override void Stop()
        {
            // Runs the base stop logic before the handlers are cleared.
            base.Stop();

            // Ensures the handlers are unregistered when leaving this view
            // to avoid needless callbacks
            if (_recommendationEngine != null)
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "Unregistering Evergage recommended movies handler");
                // Clearing both handlers stops callbacks from arriving after the view is left. The
                // registered flags are reset so the next PreLoad registers the handlers again.
                _recommendationEngine.SetRecommendedMoviesHandler(null);
                _recommendationEngine.SetTrendingMoviesHandler(null);
                _hasRegisteredForRecommendations = false;
                _hasRegisteredForTrendingMovies = false;
            }
        }

        // Should be called after the Page has appeared
        public void PreLoadRecommendedMoviesData()
        {
            // Both checks are needed: the setting may be off now even though the engine was
            // resolved earlier.
            if (_recommendationEngineEnabled &&
                _recommendationEngine != null)
            {
                if (!_hasRegisteredForRecommendations)
                {
                    Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "Registering Evergage recommended movies handler");
                    _recommendationEngine.SetRecommendedMoviesHandler(HandleRecommendations);
                    _hasRegisteredForRecommendations = true;
                }

                // Each call restarts the clock and clears the fired flag, so only a callback that
                // arrives after this request can end the wait in LoadData.
                _shouldWaitForRecommendations = true;
                _hasRecommendedMoviesCallbackFired = false;
                _recommendationRequestStartTime = DateTime.UtcNow;
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "Requesting that Evergage send recommended movies");
                // The matching reset to false happens in LoadData's finally block, not in the
                // callback.
                IsBusy = true;
                _recommendationEngine.CallRecommendedMoviesHandler();
            }
        }

        // Should be called after the Page has appeared
        public void PreLoadTrendingMoviesData()
        {
            if (_recommendationEngineEnabled &&
                _recommendationEngine != null)
            {
                if (!_hasRegisteredForTrendingMovies)
                {
                    Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "Registering Evergage trending movies handler");
                    _recommendationEngine.SetTrendingMoviesHandler(HandleTrendingMovies);
                    _hasRegisteredForTrendingMovies = true;
                }

                _shouldWaitForTrendingMovies = true;
                _hasTrendingMoviesCallbackFired = false;
                _trendingMoviesRequestStartTime = DateTime.UtcNow;
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "Requesting that Evergage send trending movies");
                IsBusy = true;
                _recommendationEngine.CallTrendingMoviesHandler();
            }
        }

        // Callback to handle the Evergage recommended movies
        private void HandleRecommendations(List<RecommendedMovieItem> movies)
        {
            // Measured from the latest PreLoad request, so the logged time covers request to
            // delivery.
            TimeSpan recommendationDuration = (DateTime.UtcNow - _recommendationRequestStartTime);
            Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Evergage took {recommendationDuration.TotalMilliseconds:F0} ms to recommend {movies.Count} movies:");
            for (int i = 0; i < movies.Count; i++)
            {
                var rm = movies[i];
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"  [{i}]: Id=\"{rm.Id}\", Name=\"{rm.Name}\"");
            }
            // Keeps this list as it was delivered; IntegrateRecommendedMovies reverses a copy, so
            // this stored order is left as is.
            _recommendedMovies = movies;
            // Set after the list is stored, so the wait loop that sees this flag goes on to
            // integrate the new list.
            _hasRecommendedMoviesCallbackFired = true;
        }

        // Callback to handle the Evergage trending movies
        private void HandleTrendingMovies(List<RecommendedMovieItem> movies)
        {
            TimeSpan trendingDuration = (DateTime.UtcNow - _trendingMoviesRequestStartTime);
            Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Evergage took {trendingDuration.TotalMilliseconds:F0} ms to get {movies.Count} trending movies:");
            for (int i = 0; i < movies.Count; i++)
            {
                var tm = movies[i];
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"  [{i}]: Id=\"{tm.Id}\", Name=\"{tm.Name}\"");
            }
            _trendingMovies = movies;
            _hasTrendingMoviesCallbackFired = true;
        }

        /// <summary>
        /// The PreLoad methods should run first, because the timeout budgets count from their start
        /// times and not from this call.
        /// </summary>
        public async Task LoadData()
        {
            // Hides the try-again state, the list and the title while loading so no state from an
            // earlier attempt shows.
            ShowTryAgain = false;
            ShowFeaturedMovies = false;
            ShowFeaturedMoviesTitle = false;

            IsBusy = true;

            try
            {
                // A customer id of -1 is sent when there is no account or no customer.
                var response = Theater is not null
                    ? await _theaterClient.FeaturedMoviesAsync(Theater.Id, Account.Instance?.Customer?.Id ?? -1)
                    : await _mobileClient.FeaturedMoviesAsync();

                // This list is reordered in place by the integration steps and then handed to
                // UpdateMovies.
                var combinedMovies = response.Data.Movies;

                // Adjust movies per Evergage recommendations
                if (_hasRegisteredForRecommendations)
                {
                    // Integration runs whenever the handler was registered since the last Stop,
                    // even if waiting was skipped or timed out. In that case it uses whatever list
                    // the callback last stored, or the empty list created in the constructor.
                    await WaitForRecommendedMovies();
                    IntegrateRecommendedMovies(combinedMovies!);
                }

                // Adjust movies per Evergage trending movies
                if (_hasRegisteredForTrendingMovies)
                {
                    // Trending runs after recommendations, so when both match, trending movies end
                    // up above recommended ones; with recommended A and trending T, featured [A,
                    // X, T] becomes [A, X, T] then [T, A, X].
                    await WaitForTrendingMovies();
                    IntegrateTrendingMovies(combinedMovies!);
                }

                // The UpdateMovies() method must be called on the UI thread since
                // it changes properties that the UI binds to.
                MainThread.BeginInvokeOnMainThread(()=> UpdateMovies(combinedMovies!));

                // Set once the UI update is queued, which may be before UpdateMovies has actually
                // run on the main thread.
                IsInitialized = true;
            }
            catch (Exception)
            {
                // With a try-again command the failure becomes a visible retry state; without one
                // the exception goes on to the caller.
                if (TryAgainCommand != null)
                {
                    Movies = new List<BasicMovieViewModel>();
                    ShowFeaturedMoviesTitle = true;
                    ShowFeaturedMovies = false;
                    ShowTryAgain = true;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Also ends the busy state turned on by the PreLoad methods.
                IsBusy = false;
            }
        }

        /// <summary>
        /// The engine, which may be null, is passed along to the conversion into view models.
        /// </summary>
        void UpdateMovies(List<BasicMovie> movies)
        {
            var anyMovies = movies.Count > 0;
            ShowFeaturedMoviesTitle = anyMovies;
            ShowFeaturedMovies = anyMovies;
            Movies = movies.ToBasicMovieViewModels(_recommendationEngine);
        }

        /// <summary>
        /// Waits only for whatever is left of the timeout after the work since PreLoad. With a 1500
        /// ms timeout and 400 ms already spent, it polls for up to 1100 ms. A timeout is not an
        /// error: integration then goes ahead with the list stored earlier.
        /// </summary>
        private async Task WaitForRecommendedMovies()
        {
            if (!_shouldWaitForRecommendations)
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "No movie recommendations because PreLoadRecommendedMoviesData was not called");
                return;
            }
            // Cleared before waiting, so only the first LoadData after each PreLoad waits.
            _shouldWaitForRecommendations = false;

            // The cast truncates, so 399.8 ms counts as 399.
            int elapsedMilliseconds = (int)(DateTime.UtcNow - _recommendationRequestStartTime).TotalMilliseconds;
            Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Non-Evergage operations took {elapsedMilliseconds} ms");
            // Zero or less means the budget is already spent, and no polling takes place.
            int waitMilliseconds = _movieRecommendationsTimeoutMilliseconds - elapsedMilliseconds;
            if (waitMilliseconds > 0)
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Waiting an additional {waitMilliseconds} ms for Evergage recommendations");
                DateTime waitStartTime = DateTime.UtcNow;
                bool isTimedOut;
                DateTime pollingStartTime = DateTime.UtcNow;
                // The flag is checked before each 100 ms delay, so a callback that already fired
                // ends the wait at once. The time is checked only after each delay, so a 1100 ms
                // budget can run to about 1200 ms before it times out.
                while (true)
                {
                    if (_hasRecommendedMoviesCallbackFired)
                    {
                        isTimedOut = false;
                        break;
                    }

                    await Task.Delay(100);

                    var pollingDuration = DateTime.UtcNow.Subtract(pollingStartTime);
                    if (pollingDuration.TotalMilliseconds > waitMilliseconds)
                    {
                        isTimedOut = true;
                        break;
                    }
                }
                if (isTimedOut)
                {
                    Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Timed out waiting for Evergage recommendations");
                }
                else
                {
                    TimeSpan waitDuration = DateTime.UtcNow - waitStartTime;
                    Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Waited {waitDuration.TotalMilliseconds:F0} ms for Evergage recommendations");
                }
            }
            else
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "No additional waiting for Evergage recommendations");
            }
        }

        /// <summary>
        /// Same timing rules as WaitForRecommendedMovies, using the trending start time, timeout
        /// and fired flag.
        /// </summary>
        private async Task WaitForTrendingMovies()
        {
            if (!_shouldWaitForTrendingMovies)
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "No trending movies because PreLoadTrendingMoviesData was not called");
                return;
            }
            // Cleared before waiting, so a later LoadData waits only after a new
            // PreLoadTrendingMoviesData.
            _shouldWaitForTrendingMovies = false;

            int elapsedMilliseconds = (int)(DateTime.UtcNow - _trendingMoviesRequestStartTime).TotalMilliseconds;
            Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Non-Evergage operations took {elapsedMilliseconds} ms");
            // With a 1000 ms timeout and 1200 ms already spent this is -200, so the method logs
            // and returns without polling.
            int waitMilliseconds = _trendingMoviesTimeoutMilliseconds - elapsedMilliseconds;
            if (waitMilliseconds > 0)
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Waiting an additional {waitMilliseconds} ms for Evergage trending movies");
                DateTime waitStartTime = DateTime.UtcNow;
                bool isTimedOut;
                DateTime pollingStartTime = DateTime.UtcNow;
                while (true)
                {
                    if (_hasTrendingMoviesCallbackFired)
                    {
                        isTimedOut = false;
                        break;
                    }

                    await Task.Delay(100);

                    var pollingDuration = DateTime.UtcNow.Subtract(pollingStartTime);
                    if (pollingDuration.TotalMilliseconds > waitMilliseconds)
                    {
                        isTimedOut = true;
                        break;
                    }
                }
                if (isTimedOut)
                {
                    Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Timed out waiting for Evergage trending movies");
                }
                else
                {
                    TimeSpan waitDuration = DateTime.UtcNow - waitStartTime;
                    Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Waited {waitDuration.TotalMilliseconds:F0} ms for Evergage trending movies");
                }
            }
            else
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), "No additional waiting for Evergage trending movies");
            }
        }

        /// <summary>
        /// Walks a reversed copy of the recommendations and moves each match to the front, which
        /// leaves the matches at the top in the engine's order. Recommendations [A, B, C] with
        /// featured [X, C, A, Y] are handled as C, B, A. C gives [C, X, A, Y], B is not found and
        /// is logged, and A gives [A, C, X, Y].
        /// </summary>
        private void IntegrateRecommendedMovies(List<BasicMovie> movies)
        {
            // Retrieve a copy of the list of recommendations and reverse it
            var recommendedMovies = new List<RecommendedMovieItem>(_recommendedMovies!);
            Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Retrieved {recommendedMovies.Count} Evergage recommended movies");
            recommendedMovies.Reverse();

            // Update all movies as not recommended
            foreach(var movie in movies)
            {
                // Clears the flag on every movie first, so only movies matched in this pass end up
                // marked as recommended.
                movie.FlagRecommended = false;
            }

            // Check the recommendations in reverse order, moving their corresponding
            // movies in the list of featured movies to the top and marking them as
            // recommended.  Since we're going in reverse order, the first
            // recommendation will end up at the very top of the featured movies.
            foreach (var recommendation in recommendedMovies)
            {
                // Ids that cannot be parsed are skipped here; ExtractMovieId has already logged
                // the warning.
                int? recommendedMovieId = ExtractMovieId(recommendation);
                if (recommendedMovieId != null)
                {
                    int id = recommendedMovieId.Value;
                    // Only the first movie with this id is moved; later duplicates keep their
                    // places.
                    var recommendedMovie = movies.FirstOrDefault(m => m.LanrovoId == id);
                    if (recommendedMovie != null)
                    {
                        ReorderAndMarkRecommendedMovie(movies, recommendedMovie);
                    }
                    else
                    {
                        Tracer.TraceInfo(nameof(FeaturedMoviesViewModel), $"Evergage recommended movie was not found, ID={id}");
                    }
                }
            }
        }

        /// <summary>
        /// Works like IntegrateRecommendedMovies on the trending list: matches move to the front in
        /// engine order and get the trending flag. Unlike the recommended pass, no flags are
        /// cleared first.
        /// </summary>
        private void IntegrateTrendingMovies(List<BasicMovie> movies)
        {
            // Retrieve a copy of the list of trending movies and reverse it
            var trendingMovies = new List<RecommendedMovieItem>(_trendingMovies!);
            Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Retrieved {trendingMovies.Count} Evergage trending movies");
            trendingMovies.Reverse();

            // Check the trending movies in reverse order, moving their corresponding
            // movies in the list of featured movies to the top and marking them as
            // trending.  Since we're going in reverse order, the first trending
            // movie will end up at the very top of the featured movies.
            foreach (var trending in trendingMovies)
            {
                // Ids that cannot be parsed are skipped here; ExtractMovieId has already logged
                // the warning.
                int? trendingMovieId = ExtractMovieId(trending);
                if (trendingMovieId != null)
                {
                    int id = trendingMovieId.Value;
                    // As with recommendations, only the first movie carrying this id is found and
                    // moved.
                    var trendingMovie = movies.FirstOrDefault(m => m.LanrovoId == id);
                    if (trendingMovie != null)
                    {
                        ReorderAndMarkTrendingMovie(movies, trendingMovie);
                    }
                    else
                    {
                        Tracer.TraceInfo(nameof(FeaturedMoviesViewModel), $"Evergage trending movie was not found, ID={id}");
                    }
                }
            }
        }

        /// <summary>
        /// Reads the second segment of a '|' separated id as an integer, and ignores any later
        /// segments. "a|123" and "a|123|b" both give 123. "123" gives null because it has no
        /// delimiter, and "a|xyz" gives null because the segment is not a number; each null case
        /// logs a warning.
        /// </summary>
        private int? ExtractMovieId(RecommendedMovieItem movie)
        {
            int? movieId = null;
            var parts = movie.Id.Split('|');
            if (parts.Length > 1)
            {
                if (int.TryParse(parts[1], out var movieLanrovoId))
                {
                    movieId = movieLanrovoId;
                }
                else
                {
                    Tracer.TraceWarn(nameof(FeaturedMoviesViewModel), $"Movie ID is not an integer, ID=\"{movie.Id}\"");
                }
            }
            else
            {
                Tracer.TraceWarn(nameof(FeaturedMoviesViewModel), $"Movie ID has no delimiter, ID=\"{movie.Id}\"");
            }
            return movieId;
        }

        /// <summary>
        /// The movie comes from this same list, so its index is valid. It is moved to index 0, or
        /// left there if it is already first. A VR movie is still moved to the top but does not get
        /// the recommended flag.
        /// </summary>
        private void ReorderAndMarkRecommendedMovie(List<BasicMovie> movieViewModels, BasicMovie movie)
        {
            int idx = movieViewModels.IndexOf(movie);
            if (idx != 0)
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Moving movie from index {idx} to the first of the list, ID={movie.LanrovoId}, Title=\"{movie.Title}\"");
                movieViewModels.RemoveAt(idx);
                movieViewModels.Insert(0, movie);
            }
            else
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Movie was already the first in the list, ID={movie.LanrovoId}, Title=\"{movie.Title}\"");
            }

            // Some movies are now virtual reality but the IDs still collide.
            // Do not mark those as recommended or trending.
            if (!movie.FlagVirtualReality)
            {
                movie.FlagRecommended = true;
            }
            else
            {
                Tracer.TraceInfo(nameof(FeaturedMoviesViewModel), $"Not marking VR movie as recommended/trending, ID={movie.LanrovoId}, Title=\"{movie.Title}\"");
            }
        }

        /// <summary>
        /// Same move-to-front rule as for recommendations, but it sets FlagTrending; a VR movie is
        /// still moved but is not flagged.
        /// </summary>
        private void ReorderAndMarkTrendingMovie(List<BasicMovie> movieViewModels, BasicMovie movie)
        {
            int idx = movieViewModels.IndexOf(movie);
            if (idx != 0)
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Moving movie from index {idx} to the first of the list, ID={movie.LanrovoId}, Title=\"{movie.Title}\"");
                movieViewModels.RemoveAt(idx);
                movieViewModels.Insert(0, movie);
            }
            else
            {
                Tracer.TraceDebug(nameof(FeaturedMoviesViewModel), $"Movie was already the first in the list, ID={movie.LanrovoId}, Title=\"{movie.Title}\"");
            }

            // Some movies are now virtual reality but the IDs still collide.
            // Do not mark those as recommended or trending.
            if (!movie.FlagVirtualReality)
            {
                movie.FlagTrending = true;
            }
            else
            {
                Tracer.TraceInfo(nameof(FeaturedMoviesViewModel), $"Not marking VR movie as trending, ID={movie.LanrovoId}, Title=\"{movie.Title}\"");
            }
        }

        /// <summary>
        /// Passed to Prepare to set the theater after construction; a null theater here selects the
        /// general featured list.
        /// </summary>
        public class Parameters
        {
            public BasicTheater? Theater { get; set; }
        }
    }
}

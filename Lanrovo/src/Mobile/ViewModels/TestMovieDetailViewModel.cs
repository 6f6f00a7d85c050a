/*
 * Loads one movie's details for a detail page. Prepare copies the navigation Parameters into state
 * and settles the search mode. Initialize then calls Load with the selected id and shows the
 * trailer overlay while it runs. Load fetches the movie and pairs up to four stills with up to
 * four trailers in one bound list. If that list is empty, it falls back to a placeholder still
 * chosen by theme. Any failure is logged and leaves IsInitialized false.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestMovieDetailViewModel : TalvabexViewModel<TestMovieDetailViewModel.Parameters>
{
    #region nested

    public class Parameters
    {
        public int LanrovoId { get; set; }
        public BasicTheater Theater { get; set; }
        public DateTime SelectedDate { get; set; }
        public MovieDetailMode MovieDetailMode { get; set; }
        public string ZipCode { get; set; }
        public int TrailerId { get; set; }

        /// <summary>
        /// The -1 values mark LanrovoId and TrailerId as not supplied. Theater mode is only the
        /// default, and Prepare may switch it when no theater is given.
        /// </summary>
        public Parameters()
        {
            LanrovoId = -1;
            SelectedDate = DateTime.Today;
            ZipCode = string.Empty;
            MovieDetailMode = MovieDetailMode.Theater;
            TrailerId = -1;
        }
    }
    
    #endregion
    
    #region properties
    
    public int SelectedMovieID { get; private set; }
    public DateTime SelectedDate { get; private set; }
    
    public MovieDetailMode MovieDetailsMode { get; set; }
    public string ZipCode { get; set; }
    
    private BasicTheater _theater;
    
    /// <summary>
    /// Set by Prepare from Parameters.TrailerId; -1 means no trailer was supplied.
    /// </summary>
    private int _trailerId = -1;
    
    [ObservableProperty]
    private bool _isInWatchList;

    [ObservableProperty]
    private bool _showTrailerOverlay;

    [ObservableProperty]
    private Movie _movie;

    [ObservableProperty]
    private ObservableCollection<MovieImagesWithTrailersViewModel> _movieImagesWithTrailersList = new();


    #endregion
    
    #region ctors

    private readonly IMovieClient _movieClient;

    public TestMovieDetailViewModel(IMovieClient movieClient)
    {
        _movieClient = movieClient;
    }

    public override async Task Initialize()
    {
        // Load catches its own exceptions, so the overlay is hidden again even when loading fails.
        ShowTrailerOverlay = true;
        await Load(SelectedMovieID);
        ShowTrailerOverlay = false;
    }

    public async Task Load(int movieId)
    {
        try
        {
            IsBusy = true;
            // Reset first so that it becomes true only after the whole load succeeds.
            IsInitialized = false;
            
            var reponse = await _movieClient.MovieAsync(movieId);
            Movie = reponse.Data;

            // A null movie or null collections give empty lists, and each list is capped at four
            // items.
            var movieStillUrls = Movie?.MovieStills?.Take(4)?.ToList() ?? new();
            var movieTrailers = Movie?.Trailers?.Take(4)?.ToList() ?? new();
            foreach (var trailer in movieTrailers)
                trailer.Url = trailer.Url.Replace("http://", "https://");

            MovieImagesWithTrailersList.Clear();
            // Assigning a new collection raises the property change, so bound views switch to the
            // fresh instance.
            MovieImagesWithTrailersList = new();
            MovieImagesWithTrailersList.AddRange(ToMovieImagesWithTrailers(movieStillUrls, movieTrailers));

            if (MovieImagesWithTrailersList.Count == 0)
            {
                // The placeholder resource depends on the app theme at load time: light uses one
                // still and any other theme uses the second.
                var defaultStill = App.Current.RequestedTheme == AppTheme.Light
                    ? App.Current.NamedResources.movieStillPlaceholder_1
                    : App.Current.NamedResources.movieStillPlaceholder_2;
                MovieImagesWithTrailersList.Add(new MovieImagesWithTrailersViewModel(defaultStill, new(), Movie.ToMovieMetaData()));
            }

            IsInitialized = true;
        }
        catch (Exception e)
        {
            MobileApp.Instance?.LogException(e);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Pairs stills and trailers by position. For example, with 3 stills and 4 trailers, entries 0
    /// to 2 keep their stills and get trailers 0 to 2 attached. Entry 3 is added with the
    /// "placeholder_movie_still_2" still and trailer 3. The result length is the larger of the two
    /// capped counts.
    /// </summary>
    private List<MovieImagesWithTrailersViewModel> ToMovieImagesWithTrailers(List<string> movieUrls, List<Trailer> movieTrailers, int maxCount = 4)
    {
        MakeThreadSafe(MovieImagesWithTrailersList);

        var result = new List<MovieImagesWithTrailersViewModel>();

        foreach (var movie in movieUrls.Take(maxCount))
            result.Add(new MovieImagesWithTrailersViewModel(movie, new(), Movie.ToMovieMetaData()));

        foreach (var trailer in movieTrailers.Take(maxCount))
        {
            // IndexOf gives the trailer's first position in the list. This matches the loop
            // position when each trailer appears once.
            var i = movieTrailers.IndexOf(trailer);
            if (i < result.Count)
                result.ElementAt(i).Trailer = trailer;
            else
                result.Add(new MovieImagesWithTrailersViewModel("placeholder_movie_still_2", trailer, Movie.ToMovieMetaData()));
        }
            

        return result;
    }


    /// <summary>
    /// A null parameter leaves all state unchanged.
    /// </summary>
    public override void Prepare(Parameters parameter)
    {
        if (parameter is not null)
        {
            _theater = parameter.Theater;
            SelectedMovieID = parameter.LanrovoId;


            SelectedDate = parameter.SelectedDate;
            MovieDetailsMode = parameter.MovieDetailMode;

            if (parameter.MovieDetailMode == MovieDetailMode.ZipCode && !string.IsNullOrEmpty(parameter.ZipCode))
            {
                ZipCode = parameter.ZipCode;
            }

            // In Theater mode with no theater, the last searched zip code is preferred. If there
            // is none, geo mode is used when the app has a location; otherwise the mode stays
            // Theater.
            if (MovieDetailsMode is MovieDetailMode.Theater && _theater is null)
            {
                if (!string.IsNullOrWhiteSpace(MobileApp.Instance.LastSearchedZipCode))
                {
                    MovieDetailsMode = MovieDetailMode.ZipCode;
                    ZipCode = MobileApp.Instance.LastSearchedZipCode;
                }
                else if (MobileApp.Instance.HasLocation)
                {
                    MovieDetailsMode = MovieDetailMode.GeoCoordinates;
                }
            }

            // The theater's zip code fills in only when no zip code has been set by the steps
            // above.
            if (string.IsNullOrEmpty(ZipCode) && _theater is not null)
            {
                ZipCode = _theater.ZipCode;
            }

            _trailerId = parameter.TrailerId;

            // Watch list membership is checked once, here, for the selected id.
            IsInWatchList = Account.Instance.IsMovieInWatchList(SelectedMovieID);
        }
    }

    #endregion
}

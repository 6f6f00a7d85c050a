using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The movie information block of the detail page: stills and trailers, title, rating, running
/// time, synopsis, cast, release date, genres and the VR notes.
/// </summary>
public partial class MovieDetailInfoViewModel : TalvabexViewModel
{
    private const int MaxGalleryItems = 4;

    [ObservableProperty] private Movie _movie;
    [ObservableProperty] private bool _isExpanded;

    public ObservableCollection<MovieImagesWithTrailersViewModel> MovieImagesWithTrailersList { get; } = new();

    public event EventHandler<bool> ExpandToggled;

    public string MovieTitle => Movie?.Title;
    public string MovieShortTitle => string.IsNullOrWhiteSpace(Movie?.ShortTitle) ? Movie?.Title : Movie.ShortTitle;
    public string MpaaRating => Movie?.MpaaRating;
    public bool IsRatingVisible => !string.IsNullOrWhiteSpace(MpaaRating);

    /// <summary>
    /// Minutes as hours and minutes, e.g. 135 gives "2 hr 15 min".
    /// </summary>
    public string RunTime => Movie?.RunTime > 0 ? $"{Movie.RunTime / 60} hr {Movie.RunTime % 60} min" : string.Empty;
    public bool IsRuntimeVisible => Movie?.RunTime > 0;
    public bool IsRuntimeStackVisible => IsRatingVisible || IsRuntimeVisible;
    public string VRSubTitle => Movie?.FlagVirtualReality == true ? Movie.VrSummary : string.Empty;
    public string Synopsis => Movie?.Synopsis;
    public bool IsSynopsisVisible => !string.IsNullOrWhiteSpace(Synopsis);
    public bool IsCastVisible => Movie?.CastMembers?.Count > 0;
    public string MovieReleaseDate => Movie?.OpenDate?.ToString("MMMM d, yyyy");
    public bool MovieReleaseDateIsVisible => Movie?.OpenDate != null;
    public string Genres => Movie?.Genres == null ? string.Empty : string.Join(", ", Movie.Genres);
    public bool MovieGenreIsVisible => Movie?.Genres?.Count > 0;
    public string VRHowDoesItWorksDesc => Movie?.VrHowDoesItWork;
    public bool IsVRHowItWorksVisible => Movie?.FlagVirtualReality == true && !string.IsNullOrWhiteSpace(VRHowDoesItWorksDesc);
    public bool ShowCarouselIndicators => MovieImagesWithTrailersList.Count > 1;

    public MovieDetailInfoViewModel(Movie movie)
    {
        Movie = movie;
        Title = MovieShortTitle;
        BuildGallery();
    }

    public void ToggleExpanded()
    {
        IsExpanded = !IsExpanded;
        ExpandToggled?.Invoke(this, IsExpanded);
    }

    /// <summary>
    /// Stills and trailers pair by index (https trailer URLs); extra trailers get a placeholder
    /// still, and a movie with neither shows one placeholder. A movie without lists of stills or
    /// trailers shows its primary still and trailer.
    /// </summary>
    private void BuildGallery()
    {
        var metaData = Movie.ToMovieMetaData();
        var stills = Movie.MovieStills?.Take(MaxGalleryItems).ToList() ?? new();
        var trailers = Movie.Trailers?.Where(t => !string.IsNullOrWhiteSpace(t?.Url)).Take(MaxGalleryItems).ToList() ?? new();
        if (stills.Count == 0 && !string.IsNullOrWhiteSpace(Movie.PrimaryMovieStill))
            stills.Add(Movie.PrimaryMovieStill);
        if (trailers.Count == 0 && !string.IsNullOrWhiteSpace(Movie.PrimaryTrailer?.Url))
            trailers.Add(Movie.PrimaryTrailer);
        var placeholder = App.Current?.NamedResources?.movieStillPlaceholder_1;

        for (int i = 0; i < Math.Max(stills.Count, trailers.Count); i++)
        {
            var trailer = i < trailers.Count ? new Trailer { Url = trailers[i].Url.Replace("http://", "https://") } : new Trailer();
            MovieImagesWithTrailersList.Add(new MovieImagesWithTrailersViewModel(i < stills.Count ? stills[i] : placeholder, trailer, metaData));
        }

        if (MovieImagesWithTrailersList.Count == 0)
        {
            MovieImagesWithTrailersList.Add(new MovieImagesWithTrailersViewModel(placeholder, new Trailer(), metaData));
        }
    }
}

/*
 * Builds bindable movie items from BasicMovie API models. The static factories copy the movie,
 * show date and modal flag into observable properties and work out the trailer and spotlight
 * state. Computed properties format the subtitle and choose the still image and the text color.
 * Commands play the trailer through the video service or open the movie detail page, first
 * dismissing the modal when the item was created inside one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class MovieViewModel : TalvabexViewModel
    {
        public MovieViewModel()
        {

        }

        /// <summary>
        /// PlayShows starts true and is cleared below when there is no trailer URL; IsSpotLighted
        /// and the background color come from the movie's spotlight fields.
        /// </summary>
        public static MovieViewModel FromBasicMovie(BasicMovie movie, DateTime showDate, bool inModalNavigation = false)
        {
            var mv = new MovieViewModel
            {
                Movie = movie,
                PlayShows = true,
                ShowDate = showDate,
                InModalNavigation = inModalNavigation
            };

            mv.IsSpotLighted = movie.IsSpotlightedMovie;

            // A missing trailer or a null URL sets PlayShows to false; an empty URL still leaves
            // it true.
            if (mv.Movie.PrimaryTrailer == null || mv.Movie.PrimaryTrailer.Url == null)
            {
                mv.PlayShows = false;
            }
            if (mv.Movie.IsSpotlightedMovie)
            {
                try
                {
                    // Only spotlighted movies get a background color; other movies keep the
                    // property's default value.
                    mv.SpotlightViewBackgroundColor = Color.FromArgb(mv.Movie.SpotlightedMovieBackgroundColor);
                }
                catch (Exception ex)
                {
                    // If the movie's color string fails to parse, a fixed fallback color is used
                    // and the exception is logged, so one bad value does not stop the item from
                    // being built.
                    mv.SpotlightViewBackgroundColor = Color.FromArgb("#FEC41A");
                    MobileApp.Instance?.LogException(ex);
                }
            }


            return mv;
        }

        /// <summary>
        /// Maps each model in order through FromBasicMovie with the same date and modal flag; an
        /// empty sequence gives an empty list.
        /// </summary>
        public static List<MovieViewModel> FromBasicMovieList(IEnumerable<BasicMovie> basicMovieList, DateTime showDate, bool inModalNavigation = false)
        {
            var movieViewModels = new List<MovieViewModel>();
            foreach (var basicMovie in basicMovieList)
                movieViewModels.Add(FromBasicMovie(basicMovie, showDate, inModalNavigation));
            return movieViewModels;
        }

        /// <summary>
        /// Uses the first case that matches: virtual-reality movies show the print attribute name,
        /// a blank rating shows only the run time, and otherwise the rating and run time are joined
        /// by four spaces; with no Movie the result is empty.
        /// </summary>
        public string MovieTitleSubInfo
        {
            get
            {
                string movieTitleSubInfo = string.Empty;

                if (Movie != null)
                {
                    if (Movie.FlagVirtualReality)
                    {
                        movieTitleSubInfo = Movie.PrintAttributeName;
                    }
                    else if (string.IsNullOrWhiteSpace(Movie.MpaaRating))
                    {
                        // RunTime is read as minutes, so 135 gives 2:15 and the text "2 hr 15
                        // min".
                        TimeSpan time = TimeSpan.FromMinutes(Movie.RunTime);
                        movieTitleSubInfo = $"{time.Hours} hr {time.Minutes} min";
                    }
                    else if (string.IsNullOrWhiteSpace(Movie.RunTime.ToString()))
                    {
                        movieTitleSubInfo = $"{Movie.MpaaRating}";
                    }
                    else
                    {
                        TimeSpan time = TimeSpan.FromMinutes(Movie.RunTime);
                        movieTitleSubInfo = $"{Movie.MpaaRating}    {time.Hours} hr {time.Minutes} min";
                    }
                }
                return movieTitleSubInfo;
            }
        }

        public string MovieStillSource
        {
            get
            {
                // A null or empty still falls back to a theme-specific placeholder: the first one
                // for the light theme and the second for any other theme.
                if (string.IsNullOrEmpty(Movie.PrimaryMovieStill))
                {
                    return App.Current.RequestedTheme == AppTheme.Light ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
                }

                return Movie.PrimaryMovieStill;
            }
        }

        public ICommand VideoCommand => new Command(async () =>
        {
            // Returns without effect when the trailer URL is null, empty or whitespace.
            if (string.IsNullOrWhiteSpace(Movie?.PrimaryTrailer?.Url))
            {
                return;
            }

            // The video service is looked up each time the command runs; if the lookup returns
            // null, the tap is ignored.
            var playVideoOrDisplayMessage = ServiceHelper.GetService<ITalvabexVideoService>();
            if (playVideoOrDisplayMessage != null)
                await playVideoOrDisplayMessage.PlayTrailer(Movie.PrimaryTrailer.Url, Movie.ToMovieMetaData());
        });

        [RelayCommand]
        async Task NavigateToMovieDetails(BasicMovie basicMovie)
        {
            // The detail page receives the globally selected theater, which may be null, together
            // with this item's ShowDate.
            if (InModalNavigation)
            {
                await DismissModal();
            }

            await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(new MovieDetailViewModel.Parameters()
            {
                LanrovoId = basicMovie.LanrovoId,
                Theater = MobileApp.Instance?.SelectedTheater,
                SelectedDate = ShowDate,
            });
        }

        public ICommand FeaturedMovieItemTappedCommand => new Command<BasicMovie>((movie) => FeaturedMovieTapped(movie));

        /// <summary>
        /// Unlike NavigateToMovieDetails, this path sends only the id, leaves theater and date
        /// unset, and never dismisses a modal.
        /// </summary>
        void FeaturedMovieTapped(BasicMovie movieMetaData)
        {
            Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(new MovieDetailViewModel.Parameters()
            {
                LanrovoId = movieMetaData.LanrovoId,
            });
        }

        [ObservableProperty]
        BasicMovie _movie;

        [ObservableProperty]
        bool _playShows;

        [ObservableProperty]
        DateTime _showDate;

        [ObservableProperty]
        Color _spotlightViewBackgroundColor;

        [ObservableProperty]
        bool _isSpotLighted;

        public Color SpotLightTextColor
        {
            get
            {
                // Uses dark text for movies flagged for the light spotlight theme and light text
                // otherwise.
                return Movie.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.lightBlack : App.Current.NamedResources.darkWhite;
            }
        }
    }
}

/*
 * Wraps one showtime of one movie at one theater for display, and derives formatted text (print
 * type, rating, runtime) and sold-out and can-sell flags from the Showtime, Movie and Theater
 * properties. The static FromShowtimesByMovieIds flattens nested API data (movie, then print type,
 * then showtimes) into one view model per recent or upcoming showtime, skipping those whose movie
 * is not found, and sorts the result by start time. For each view model,
 * GeneratePrintTypeViewModels builds the print attribute badges and also sets HasLuxuryLoungers.
 * The buy-tickets command hands the showtime to a StartTimeViewModel.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Framework.Enums;
using CommunityToolkit.Mvvm.ComponentModel;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using AccessibilityAttribute = Lanrovo.Web.Umbraco.Mobile.ApiModels.AccessibilityAttribute;
using Showtime = Lanrovo.Web.Umbraco.Mobile.ApiModels.Showtime;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Manages the display of a showtime in the movie detail view
/// </summary>
public partial class MovieShowtimeViewModel : TalvabexViewModel
{
    /// <summary>
    /// Changing Movie also raises change notification for IsSpotlightedMovie, which is read from
    /// it.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSpotlightedMovie))]
    private BasicMovie _movie;

    [ObservableProperty]
    private BasicTheater _theater;

    [ObservableProperty]
    private bool _passRestricted;

    [ObservableProperty]
    private Showtime _showtime;

    [ObservableProperty]
    private ObservableCollection<AccessibilityAttribute> _accessibilityAttributes;
   
    [ObservableProperty]
    private bool _hasLuxuryLoungers;

    /// <summary>
    /// Showtime is read without a null check, so it must be assigned before this, PrintTypeName or
    /// CanSellTicket are read; the Movie-based properties below check for null instead.
    /// </summary>
    public bool IsSoldOut => Showtime.Status == Lanrovo.Framework.Enums.Showtime.StatusType.SoldOut;

    public bool IsSpotlightedMovie => Movie?.IsSpotlightedMovie ?? false;

    public bool HasAccessibilityAttributes =>
        AccessibilityAttributes != null && AccessibilityAttributes.Count > 0;

    public List<PrintTypeViewModel> PrintTypes { get; set;}

    public string LuxuryLoungersText => "Luxury Loungers";

    public string PrintTypeName
    {
        get
        {
            // For example, a print type name "Digital Cinema" with a reserved seating string
            // "Reserved" gives "Digital Cinema - Reserved"; a null or empty seating string gives
            // the name alone.
            if (string.IsNullOrEmpty(Showtime.GetReservedSeatingDisplayString()))
            {
                return Showtime.PrintTypeName;
            }
            else
            {
                return $"{Showtime.PrintTypeName} - {Showtime.GetReservedSeatingDisplayString()}";
            }
        }
    }

    public string RatingAndRuntime
    {
        get 
            {
                // RunTime is in minutes: 135 becomes a TimeSpan of 2:15, shown as "R | 2 hr 15
                // min" for an R-rated movie.
                var runtimeTimeSpan = TimeSpan.FromMinutes(Movie?.RunTime ?? 0);

                // With no Movie, the result is an empty string rather than "0 hr 0 min".
                if(Movie != null)
                {
                    return $"{Movie.MpaaRating} | {runtimeTimeSpan.Hours} hr {runtimeTimeSpan.Minutes} min";
                }
                return string.Empty;
            }
    }

    public string MovieRuntime
    {
        get 
        {
            // Same formatting as RatingAndRuntime, without the rating.
            var runtimeTimeSpan = TimeSpan.FromMinutes(Movie?.RunTime ?? 0);

            if(Movie != null)
            {
                return $"{runtimeTimeSpan.Hours} hr {runtimeTimeSpan.Minutes} min";
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Both conditions must hold: the showtime is sellable for this theater and its status is not
    /// SoldOut.
    /// </summary>
    public bool CanSellTicket => 
        Showtime.IsSellable(Theater) && Showtime.Status != Lanrovo.Framework.Enums.Showtime.StatusType.SoldOut ? true : false;

    public MovieShowtimeViewModel()
    {
        // The backing field is assigned directly, so no property change notification is raised
        // during construction.
        _accessibilityAttributes = new ObservableCollection<AccessibilityAttribute>();

        MakeThreadSafe(AccessibilityAttributes);
    }

    protected async Task ShowMovieDetails()
    {

        // Opens the movie detail view for this movie at the same theater, with the showtime's
        // start time as the selected date.
        await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(new MovieDetailViewModel.Parameters

        {
            LanrovoId = Movie.LanrovoId,
            Theater = Theater,
            SelectedDate = Showtime.StartTime
        }, true);
    }

    /// <summary>
    /// converts showtimesByMovieIds looks like this
    /// 
    ///     "0": {
    ///     "movieId": 1032,
    ///     "passRestricted": false,
    ///     "showtimesByPrintType": [{
    ///         "printTypeName": "Digital Cinema",
    ///         "showtimes": {
    ///             "0": {
    ///                 "id": 1547702,
    ///                 "startTime": "2017-10-27T11:25:00",
    ///                 "seatingConfigId": 9,
    ///                 "status": 0
    ///             },
    ///             "1": {
    ///                 "id": 1547543,
    ///                 "startTime": "2017-10-27T11:55:00",
    ///                 "seatingConfigId": 9,
    ///                 "status": 2
    ///             }
    ///         }
    ///     }]
    /// },
    /// </summary>
    public static List<MovieShowtimeViewModel> FromShowtimesByMovieIds(List<ShowtimesByMovieId> showtimesByMovieIds, List<BasicMovie> movies, BasicTheater theater)
    {
        var showtimes = new List<MovieShowtimeViewModel>();
        // Showtimes that began up to 30 minutes ago are kept: at 12:00 local time the cutoff is
        // 11:30, so an 11:40 show is listed and an 11:25 show is dropped.
        var cutOffTime = DateTime.Now.AddMinutes(-30);
       
        foreach (var showtimesByMovieId in showtimesByMovieIds)
        {
            foreach (var sbpt in showtimesByMovieId.ShowtimesByPrintType)
            {
                foreach (var sbpt_showtime in sbpt.Showtimes.Where(x=>x.StartTime > cutOffTime).ToList())
                {
                    //grab movie based on the showtimesByMovieId.MovieId
                    var movie = movies.FirstOrDefault(x => x.LanrovoId == showtimesByMovieId.MovieId && !x.FlagVirtualReality);
                   
                    // A showtime is skipped when its movie is missing from the movies list or is
                    // flagged as virtual reality.
                    if (movie != null)
                    {
                        var movieShowtimeViewModel = new MovieShowtimeViewModel();
                        // Fields from the print type group and from the individual showtime are
                        // merged into one flat Showtime.
                        var showtime = new Showtime
                        {
                            MovieId = showtimesByMovieId.MovieId,
                            PrintTypeName = sbpt.PrintTypeName,
                            ReservedSeatingDisplay = sbpt.ReservedSeatingDisplay,
                            Id = sbpt_showtime.Id,
                            StartTime = sbpt_showtime.StartTime,
                            SeatingConfigId = sbpt_showtime.SeatingConfigId,
                            Status = sbpt_showtime.Status,
                            LinkedShowtimeId = sbpt_showtime.LinkedShowtimeId
                        };
                        movieShowtimeViewModel.Showtime = showtime;
                        movieShowtimeViewModel.Movie = movie;
                        movieShowtimeViewModel.Theater = theater;
                        movieShowtimeViewModel.AccessibilityAttributes.AddRange(sbpt.AccessibilityAttributes);
                        movieShowtimeViewModel.PassRestricted = showtimesByMovieId.PassRestricted;
                        // This is called on the new instance because it also sets that instance's
                        // HasLuxuryLoungers.
                        movieShowtimeViewModel.PrintTypes = movieShowtimeViewModel.GeneratePrintTypeViewModels(sbpt, showtime.LinkedShowtimeId);

                        showtimes.Add(movieShowtimeViewModel);
                    }
                }
            }
        }

        // Keep showtimes in time order
        showtimes.Sort((x, y) => x.Showtime.StartTime.CompareTo(y.Showtime.StartTime));
        // List.Sort is not stable, so showtimes with the same start time may come out in any
        // order.
        return showtimes;
    }

    private List<PrintTypeViewModel> GeneratePrintTypeViewModels(ShowtimesByPrintType showtimesByPrintType, int linkedShowtimeId)
    {
        var print_types = new List<PrintTypeViewModel>();

        // Badges follow the attributes' DisplayOrder.
        foreach (var type in showtimesByPrintType.PrintAttributes.OrderBy(x => x.DisplayOrder).ToList())
        {
            var print_type = new PrintTypeViewModel();
            // A non-zero LinkedShowtimeId marks every badge of this showtime as having a linked
            // showtime.
            print_type.HasLinkedShowtime = linkedShowtimeId != 0;

            switch (type.DisplayName)
            {
                // These attribute names are shown with an image.
                case "Lanrovo XD":
                case "Dolby Atmos":
                case "RealD 3D":
                case "Ultra 3D":
                case "Auro Sound":
                case "D-BOX":
                case "D-BOX Some Seats":
                case "IMAX 2D":
                case "IMAX 3D":
                case "ScreenX":
                case "Camp Lanrovo":
                    print_type.ShowImage = true;
                    print_type.PrintTypeValue = type.DisplayName;
                    break;
                // continue skips adding a badge, so a Luxury Lounger attribute only sets the flag
                // shown through LuxuryLoungersText.
                case "Luxury Lounger":
                    HasLuxuryLoungers = true;
                    continue;
                // Same result as the default branch: the name as text, with no image.
                case "Digital Cinema":
                case "35mm Film":
                    print_type.ShowImage = false;
                    print_type.PrintTypeValue = type.DisplayName;
                    break;
                default:
                    print_type.ShowImage = false;
                    print_type.PrintTypeValue = type.DisplayName;
                    break;
            }

            print_type.Description = type.Description;
            print_type.ImageUrl = type.ImageUrl;
            print_types.Add(print_type);
        }

        // Free-text print attributes, when present, are appended as one last text-only badge.
        if (!string.IsNullOrEmpty(showtimesByPrintType.PrintAttributesText))
        {
            var print_type = new PrintTypeViewModel();
            print_type.ShowImage = false;
            print_type.PrintTypeValue = showtimesByPrintType.PrintAttributesText;
            print_type.Description = showtimesByPrintType.PrintAttributesText;
            print_types.Add(print_type);
        }
        return print_types;
    }

    [RelayCommand]
    private async Task ShowBuyTickets()
    {
       // The purchase flow is delegated to a StartTimeViewModel built from this showtime's
       // theater, print type text, showtime and movie.
       var startTimeViewModel = new StartTimeViewModel(Theater, PrintTypeName, Showtime, Movie);
       await startTimeViewModel.ShowBuyTickets();
    } 
}

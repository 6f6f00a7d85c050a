/*
 * Wraps one showtime, with its movie and theater, as a checkable entry in a share list, and builds
 * the web link used to share it.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.ViewModels;

public partial class ShowtimeShareItemViewModel : TalvabexViewModel
{
    private BasicShowtime _showTime;

    private BasicTheater _theater;

    private BasicMovie _movie;

    [ObservableProperty]
    private bool _isChecked;

    public DateTime StartTime => _showTime.StartTime;

    public ShowtimeShareItemViewModel(BasicMovie movie, BasicTheater theater, BasicShowtime showTime, bool isChecked = false)
    {
        _showTime = showTime;

        _theater = theater;

        _movie = movie;

        IsChecked = isChecked;
    }

    public string GenerateWebUrl()
    {
        // The "s" format gives a sortable yyyy-MM-ddTHH:mm:ss string with no offset, whatever the
        // value's Kind.
        var showtimeStr = _showTime.StartTime.ToString("s");
        return $"{MobileApp.Instance.BaseWebUrl}/TicketSeatMap/" +
                $"?TheaterId={_theater.Id}&ShowtimeId={_showTime.Id}&LanrovoMovieId={_movie.LanrovoId}" +
                $"&Showtime={showtimeStr}&TalvabexAction=share";
    }
}

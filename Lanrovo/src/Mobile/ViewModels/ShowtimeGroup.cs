/*
 * Holds a list of showtime view models together with a string Key labelling the group.
 */
namespace Lanrovo.Mobile.ViewModels;

public class ShowtimeGroup : List<MovieShowtimeViewModel>
{
    public ShowtimeGroup(string key, IEnumerable<MovieShowtimeViewModel> showtimes) : base(showtimes)
    {
        Key = key;
    }

    public string Key { get; set; }
}

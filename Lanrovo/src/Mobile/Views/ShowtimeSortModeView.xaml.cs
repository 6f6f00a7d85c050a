using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Switches the theatre home between showtimes grouped by movie and movies listed by showtime;
/// the theatre home view model listens for the two sort messages. A SetTheaterHomeSortModeMessage
/// (sent by Go Now's View More) switches it too.
/// </summary>
public partial class ShowtimeSortModeView : TalvabexContentView<ShowtimeSortModeViewModel>
{
    public ShowtimeSortModeView()
    {
        InitializeComponent();
        ShowMode(TheaterHomeViewModel.ShowtimesMode.ShowtimesByMovie);
        WeakReferenceMessenger.Default.Register<SetTheaterHomeSortModeMessage>(this, (r, m) => SetMode(m.ShowtimesSortMode));
    }

    public override void Stop()
    {
        WeakReferenceMessenger.Default.UnregisterAll(this);
        base.Stop();
    }

    private void OnSortByMovie(object sender, EventArgs e) => SetMode(TheaterHomeViewModel.ShowtimesMode.ShowtimesByMovie);

    private void OnSortByTime(object sender, EventArgs e) => SetMode(TheaterHomeViewModel.ShowtimesMode.MoviesByShowtime);

    private void SetMode(TheaterHomeViewModel.ShowtimesMode mode)
    {
        if (mode == TheaterHomeViewModel.ShowtimesMode.ShowtimesByMovie)
        {
            WeakReferenceMessenger.Default.Send(new MovieSortOrderMessage());
        }
        else
        {
            WeakReferenceMessenger.Default.Send(new ShowtimesSortOrderMessage());
        }
        ShowMode(mode);
    }

    private void ShowMode(TheaterHomeViewModel.ShowtimesMode mode)
    {
        SortModeLabel.Text = mode == TheaterHomeViewModel.ShowtimesMode.ShowtimesByMovie ? "Sorted by movie" : "Sorted by time";
    }
}

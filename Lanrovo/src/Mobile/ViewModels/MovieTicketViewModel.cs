/*
 * Shows one movie ticket on the barcode screen. Prepare copies the navigation parameter into the
 * inherited ticket properties. The still image and details summary read through the stored
 * showtime summary, so both are null when none was passed.
 */
using SkiaSharp.Extended.UI.Controls;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// A movie ticket on the barcode screen: the QR code of its order, the movie, theatre, time and
/// seats.
/// </summary>
public class MovieTicketViewModel : TicketViewModel, ITalvabexViewModel<MovieTicketViewModel.Parameter>
{
    public class Parameter
    {
        public long ConfirmationNumber { get; set; }
        public int ShowtimeId { get; set; }
        public ConfirmationShowtimeMiniViewModel ConfirmationShowtimeMiniViewModel { get; set; }
    }

    /// <summary>
    /// Club members get the club banner on a coloured background.
    /// </summary>
    public bool LottieBackground => IsMCPTier;
    /// <summary>
    /// A new file source is built on each read: the platinum banner when IsMCPTier is true, the red
    /// banner otherwise.
    /// </summary>
    public SKLottieImageSource LottieImage => new SKFileLottieImageSource { File = IsMCPTier ? "Banners/mc_platinum.json" : "Banners/red_lanrovo.json" };

    public string MovieStillLargeImageUrl => ConfirmationShowtimeMiniViewModel?.MovieStillLargeImageUrl;
    public string TicketDetailsSummary => ConfirmationShowtimeMiniViewModel?.TicketDetailsSummary;

    public MovieTicketViewModel()
    {
        MainTitle = "Movie Ticket";
    }

    public void Prepare(Parameter parameter)
    {
        if (parameter != null)
        {
            ConfirmationNumber = parameter.ConfirmationNumber;
            ShowtimeId = parameter.ShowtimeId;
            if (parameter.ConfirmationShowtimeMiniViewModel != null)
            {
                ConfirmationShowtimeMiniViewModel = parameter.ConfirmationShowtimeMiniViewModel;
                // A null order number becomes an empty string, while the theater name and start
                // time are copied as they are.
                OrderNumber = parameter.ConfirmationShowtimeMiniViewModel.OrderNumber ?? string.Empty;
                TheaterName = parameter.ConfirmationShowtimeMiniViewModel.TheaterName;
                StartTime = parameter.ConfirmationShowtimeMiniViewModel.StartTime;
            }
        }
        // This is raised even when the parameter is null, so bindings re-read whatever the ticket
        // already held.
        RaiseAllPropertiesChanged();
    }
}

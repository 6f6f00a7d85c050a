/*
 * Holds one showtime of a ticket order with its theatre, order, discount and refund state, all set
 * through properties by whoever builds it. The builder also fills four collections. Everything
 * shown is computed on read from those values: ticket and seat captions, the food section and how
 * it is fulfilled, and whether seats can be changed. Commands open the map, the calendar screens
 * or the seat change screen.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// One showtime of a ticket order: the movie, the theatre, the tickets and seats, and the food
/// ordered with it. Built by ConfirmationExtensions.ToViewModel.
/// </summary>
public partial class ConfirmationShowtimeViewModel : TalvabexViewModel
{
    /// <summary>
    /// Set once at construction; when true, the discount row never shows, whatever Discount holds.
    /// </summary>
    readonly bool _suppressDiscount;

    public ConfirmationShowtimeViewModel(bool suppressDiscount)
    {
        _suppressDiscount = suppressDiscount;
        // The collections are created here and exposed get-only, so callers fill them rather than
        // replace them.
        Tickets = new ObservableRangeCollection<ConfirmationTicketViewModel>();
        PrintTypes = new ObservableRangeCollection<PrintTypeViewModel>();
        OriginalConcessionItems = new ObservableRangeCollection<ConfirmationConcessionItemViewModel>();
        AdjustedConcessionItems = new ObservableRangeCollection<ConfirmationConcessionItemViewModel>();
    }

    public ConfirmationShowtime Showtime { get; set; }
    public Discount Discount { get; set; }
    public decimal TotalDiscountAmount { get; set; }
    public BasicTheater Theater { get; set; }
    public int PennyTransactionId { get; set; }
    public bool IsRefunded { get; set; }
    public TicketConfirmation TicketConfirmation { get; set; }
    public DateTime ConcessionsPickupTime { get; set; }

    public ObservableRangeCollection<ConfirmationTicketViewModel> Tickets { get; }
    public ObservableRangeCollection<PrintTypeViewModel> PrintTypes { get; }
    public ObservableRangeCollection<ConfirmationConcessionItemViewModel> OriginalConcessionItems { get; }
    /// <summary>
    /// The food still on the order once refunded items are taken off.
    /// </summary>
    public ObservableRangeCollection<ConfirmationConcessionItemViewModel> AdjustedConcessionItems { get; }

    public bool IsVr => Showtime?.IsVr == true;
    public bool IsMovie => !IsVr;
    public string ShowtimeString => Showtime?.StartTime.FormatShowtime();
    /// <summary>
    /// Only VR showtimes with a short arrival time get an instruction. Movies return null, which
    /// hides the row.
    /// </summary>
    public string SpecialInstructions => IsVr && !string.IsNullOrWhiteSpace(Showtime.VrArrivalTimeShort) ? $"Please arrive by {Showtime.VrArrivalTimeShort}" : null;
    public bool ShowSpecialInstructions => !string.IsNullOrEmpty(SpecialInstructions);
    /// <summary>
    /// Trim drops a trailing space; for example, a theatre with no zip gives "City, ST" rather than
    /// "City, ST ".
    /// </summary>
    public string TheaterCityState => Theater == null ? string.Empty : $"{Theater.City}, {Theater.StateAbbreviation} {Theater.ZipCode}".Trim();
    /// <summary>
    /// Sums ticket quantities, not rows: two lines of 2 and 1 give 3. No showtime or no tickets
    /// gives 0.
    /// </summary>
    public int TicketCount => Showtime?.Tickets?.Sum(t => t.Quantity) ?? 0;
    public string TicketsSectionTitle => TicketCount == 1 ? "1 Ticket" : $"{TicketCount} Tickets";
    public string TicketsSeatSummary => Showtime?.CreateSeatsString();
    public string AuditoriumCaption => Showtime?.AuditoriumName?.Trim() ?? string.Empty;
    /// <summary>
    /// A discount shows only when it is not suppressed, is present and is worth more than zero.
    /// </summary>
    public bool ShowDiscount => !_suppressDiscount && Discount != null && TotalDiscountAmount > 0;

    /// <summary>
    /// Seats can be changed on a reserved-seat movie order that is not refunded and has not
    /// started, when the setting allows it.
    /// </summary>
    public bool ShowChangeSeats => MobileApp.Instance.Settings.EnableSeatSwap
        && !IsRefunded && IsMovie && Showtime != null && Showtime.StartTime > DateTime.Now
        && Tickets.Any(t => t.Ticket?.Seat != null && t.IsReservedSeating);

    /// <summary>
    /// The section follows the adjusted list, so an order whose food was all refunded shows no food
    /// section.
    /// </summary>
    public bool ShowConcessionSection => AdjustedConcessionItems.Count > 0;
    /// <summary>
    /// Counts quantities, not items: items of 2 and 1 read "Food &amp; Drink Order (3)".
    /// </summary>
    public string ConcessionCaption => $"Food & Drink Order ({AdjustedConcessionItems.Sum(x => x.ConcessionItem.Quantity)})";

    /// <summary>
    /// Delivery to the seat, else a pickup time when the order has an order number, else the
    /// theatre's own message.
    /// </summary>
    public string ConcessionFulfillmentMsg
    {
        get
        {
            if (TicketConfirmation?.FulFillmentTypeId == (int)Framework.Enums.Concessions.FulFillmentType.DeliveryToSeat)
            {
                // Trim removes the trailing space when the showtime has no delivery message.
                return $"Delivery to Seat {Showtime?.ConcessionDeliveryMessage}".Trim();
            }
            // Pickup needs both an order number and a pickup time other than DateTime's default.
            // The time uses the short time format.
            if (!string.IsNullOrEmpty(TicketConfirmation?.OrderNumber) && ConcessionsPickupTime != default)
            {
                return $"Guest Pick Up {ConcessionsPickupTime:t}";
            }
            // May be null, which hides the message through ShowConcessionMessage.
            return Showtime?.ConcessionFulfillmentMessage;
        }
    }

    public bool ShowConcessionMessage => ShowConcessionSection && !string.IsNullOrWhiteSpace(ConcessionFulfillmentMsg);

    [RelayCommand]
    async Task ShowMap()
    {
        if (Theater != null)
        {
            await Map.Default.OpenAsync(Theater.Latitude, Theater.Longitude, new MapLaunchOptions { Name = Theater.Name });
        }
    }

    /// <summary>
    /// With a calendar already chosen the save screen opens, otherwise the calendar picker.
    /// </summary>
    [RelayCommand]
    async Task CreateCalendarEvent()
    {
        // Without a showtime there is nothing to put in the calendar.
        if (Showtime == null)
        {
            return;
        }
        // Built once so both calendar screens get the same address; it is empty when there is no
        // theatre.
        string address = Theater == null ? string.Empty : $"{Theater.AddressLine1}, {TheaterCityState}";
        if (string.IsNullOrEmpty(Settings.CalendarExternalID))
        {
            await Navigate<SelectCalendarViewModel, SelectCalendarViewModel.Parameters>(new SelectCalendarViewModel.Parameters
            {
                ShowtimeId = Showtime.ShowTimeId,
                Title = Showtime.Title,
                StartTime = Showtime.StartTime,
                TheatreName = Theater?.Name,
                TheatreAddress = address
            });
            return;
        }
        await Navigate<SavedCalendarViewModel, SavedCalendarViewModel.Parameters>(new SavedCalendarViewModel.Parameters
        {
            ShowtimeId = Showtime.ShowTimeId,
            Title = Showtime.Title,
            StartTime = Showtime.StartTime,
            TheatreName = Theater?.Name,
            TheatreAddress = address
        });
    }

    [RelayCommand]
    async Task ChangeSeats()
    {
        // Re-checked when the command runs; a true result also guarantees that Showtime is not
        // null below.
        if (!ShowChangeSeats)
        {
            return;
        }
        // A missing theatre or order sends 0 for its id.
        var parameters = new ChangeSeatsViewModel.Parameters
        {
            TheaterId = Theater?.Id ?? 0,
            ShowtimeId = Showtime.ShowTimeId,
            MovieId = Showtime.MovieId,
            StartTime = Showtime.StartTime,
            ConfirmationNumber = TicketConfirmation?.Confirmation ?? 0
        };
        if (ModalNavigationExists)
        {
            await Navigate<ChangeSeatsViewModel, ChangeSeatsViewModel.Parameters>(parameters);
        }
        else
        {
            await NavigateModal<ChangeSeatsViewModel, ChangeSeatsViewModel.Parameters>(parameters);
        }
    }
}

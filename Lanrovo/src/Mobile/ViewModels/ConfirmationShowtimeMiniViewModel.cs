/*
 * Pairs one showtime with the order it belongs to and exposes fields of both as read-only
 * properties. From these it derives display text and two actions: ordering food for the showtime
 * and changing seats. The food and seat rules compare the start time with the device clock on each
 * read, so they change as the show nears without any notification.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// One showtime of a ticket order in its light form (today's tickets, upcoming tickets, the
/// purchase history and the barcode screen).
/// </summary>
public partial class ConfirmationShowtimeMiniViewModel : TalvabexViewModel
{
    readonly ConfirmationShowtimeMini _showtime;
    readonly TicketConfirmationMini _confirmation;

    /// <summary>
    /// Wraps empty models, so every pass-through property has an object to read.
    /// </summary>
    public ConfirmationShowtimeMiniViewModel() : this(new ConfirmationShowtimeMini(), new TicketConfirmationMini())
    {
    }

    public ConfirmationShowtimeMiniViewModel(ConfirmationShowtimeMini showtimeMini, TicketConfirmationMini ticketConfirmationMini)
    {
        _showtime = showtimeMini;
        _confirmation = ticketConfirmationMini;
    }

    public ConfirmationShowtimeMini ShowtimeMini => _showtime;
    public long Confirmation => _confirmation.Confirmation;
    public string Email => _confirmation.Email;
    public string OrderNumber => _confirmation.OrderNumber;
    public bool IsRefund => _confirmation.IsRefund;
    public int TheaterId => _confirmation.TheaterId;
    public string TheaterName => _confirmation.TheaterName;
    public int FulFillmentTypeId => _confirmation.FulFillmentTypeId;
    public int PennyTransactionId => _confirmation.PennyTransactionId;
    public DateTime ConcessionsPickupTime => _confirmation.PickupTime;

    public int ShowTimeId => _showtime.ShowTimeId;
    public int MovieId => _showtime.MovieId;
    public DateTime StartTime => _showtime.StartTime;
    public string MovieTitle => _showtime.Title;
    public string MovieImageUrl => _showtime.MovieImageUrl;
    /// <summary>
    /// Falls back to the poster image when no large still is set.
    /// </summary>
    public string MovieStillLargeImageUrl => string.IsNullOrEmpty(_showtime.MovieStillLargeImageUrl) ? _showtime.MovieImageUrl : _showtime.MovieStillLargeImageUrl;
    public bool IsVr => _showtime.IsVr;
    public string PrintType => _showtime.PrintType;
    public string SeatsString => _showtime.SeatsString;
    public int TotalTickets => _showtime.TotalTickets;
    public string AuditoriumName => _showtime.AuditoriumName;
    public string ConcessionsString => _showtime.ConcessionsString;
    public string ConcessionImageUrl => _showtime.ConcessionImageUrl;
    public string ConcessionFulfillmentMessage => _showtime.ConcessionFulfillmentMessage;
    public string ConcessionDeliveryMessage => _showtime.ConcessionDeliveryMessage;

    /// <summary>
    /// Concession text that is only whitespace counts as no food ordered.
    /// </summary>
    public bool HasConcessions => !string.IsNullOrWhiteSpace(ConcessionsString);
    public bool ShowConcessionMessage => HasConcessions && !string.IsNullOrWhiteSpace(ConcessionFulfillmentMessage);
    public string ShowtimeTheaterString => $"{StartTime.FormatShowtimeTime()} at {TheaterName}";

    /// <summary>
    /// "2 Tickets • Seats: F7, F8" — the count and the seats of this showtime.
    /// </summary>
    public string TicketDetailsSummary
    {
        get
        {
            // Only a count of exactly one reads as singular, so 0 reads "0 Tickets". With no seat
            // text, only the count is returned.
            var tickets = TotalTickets == 1 ? "1 Ticket" : $"{TotalTickets} Tickets";
            return string.IsNullOrWhiteSpace(SeatsString) ? tickets : $"{tickets} • {SeatsString}";
        }
    }

    /// <summary>
    /// Food can still be ordered for a showtime of a theatre that sells it online, when none was
    /// ordered and the show has not started.
    /// </summary>
    public bool ShowOrderFoodDrink => _confirmation.IsConcessionsEnabled && !HasConcessions && !IsRefund && StartTime > DateTime.Now;

    /// <summary>
    /// Seat changes need all of these: the setting on, an order that is neither refunded nor VR, a
    /// show that has not started, and seat text without "General". For example "Seats: F7, F8"
    /// qualifies, while any text containing "General" does not.
    /// </summary>
    public bool ShowChangeSeats => MobileApp.Instance.Settings.EnableSeatSwap && !IsRefund && !IsVr && StartTime > DateTime.Now
        && !string.IsNullOrWhiteSpace(SeatsString) && !SeatsString.Contains("General");

    /// <summary>
    /// Opens the food order screen as a modal for this theatre and showtime, tied to the order's
    /// PennyTransactionId.
    /// </summary>
    [RelayCommand]
    Task OrderConcessions() => NavigateModal<BuyConcessionsPurchaseViewModel, BuyConcessionsPurchaseViewModel.Parameters>(new BuyConcessionsPurchaseViewModel.Parameters
    {
        TheaterId = TheaterId,
        ShowtimeId = ShowTimeId,
        PennyTransactionId = PennyTransactionId
    });

    [RelayCommand]
    async Task ChangeSeats()
    {
        // The rule is checked again when the command runs, so a show that started after the button
        // was drawn leads nowhere.
        if (!ShowChangeSeats)
        {
            return;
        }
        var parameters = new ChangeSeatsViewModel.Parameters
        {
            TheaterId = TheaterId,
            ShowtimeId = ShowTimeId,
            MovieId = MovieId,
            StartTime = StartTime,
            ConfirmationNumber = Confirmation
        };
        // Inside an open modal the seat screen is pushed onto it; otherwise it opens as a new
        // modal.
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

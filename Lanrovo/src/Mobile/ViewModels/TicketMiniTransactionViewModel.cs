/*
 * Wraps one showtime of a ticket confirmation as a purchase-history row. The constructor copies
 * the showtime's image, title and start time into the base item fields. A tap navigates to the
 * whole confirmation by its email and confirmation id.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// One showtime of a ticket order in the purchase history; tapping it opens the order.
/// </summary>
public class TicketMiniTransactionViewModel : TransactionViewModel<TicketConfirmationMini>
{
    public TicketMiniTransactionViewModel(TicketConfirmationMini confirmation, ConfirmationShowtimeMini showtime, TransactionsViewModel.DisplayFilter displayFilter)
        : base(confirmation)
    {
        ConfirmationShowtimeMiniViewModel = new ConfirmationShowtimeMiniViewModel(showtime, confirmation);
        ImageUrl = showtime.MovieImageUrl;
        Description = showtime.Title;
        ItemDate = showtime.StartTime;
    }

    public ConfirmationShowtimeMiniViewModel ConfirmationShowtimeMiniViewModel { get; }
    public string TheaterName => _confirmation.TheaterName;
    /// <summary>
    /// A refunded order gets the prefix "Refunded • " before the formatted start time.
    /// </summary>
    public string ShowtimeInfo => IsRefund ? $"Refunded • {ItemDate.FormatShowtime()}" : ItemDate.FormatShowtime();

    protected override string GetItemDateText() => ItemDate.FormatShowtime();

    /// <summary>
    /// The parameters come from the confirmation, not the showtime, so every showtime of one order
    /// opens the same confirmation.
    /// </summary>
    protected override Task ViewTransaction(TicketConfirmationMini confirmation)
        => Navigate<BuyTicketsConfirmationViewModel, BuyTicketsConfirmationViewModel.Parameters>(new BuyTicketsConfirmationViewModel.Parameters
        {
            EmailId = confirmation.Email,
            ConfirmationId = confirmation.Confirmation
        });
}

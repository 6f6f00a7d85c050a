/*
 * Wraps a concession confirmation for the purchase history list. It fills the shared image,
 * description and date, and opens the concession confirmation screen when viewed.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// A food and drink order in the purchase history; tapping it opens the order.
/// </summary>
public class SIATTransactionViewModel : TransactionViewModel<ConcessionConfirmationMini>
{
    public SIATTransactionViewModel(ConcessionConfirmationMini confirmation, TransactionsViewModel.DisplayFilter displayFilter)
        : base(confirmation)
    {
        // Uses the movie image when the concession item has no image.
        ImageUrl = string.IsNullOrEmpty(confirmation.ConcessionItemImageUrl) ? confirmation.MovieImageUrl : confirmation.ConcessionItemImageUrl;
        Description = confirmation.Title;
        ItemDate = confirmation.StartTime;
    }

    public string TheaterName => _confirmation.TheaterName;
    public string ConcessionsString => _confirmation.ConcessionsString;

    /// <summary>
    /// The order is opened by its confirmation number together with the order email.
    /// </summary>
    protected override Task ViewTransaction(ConcessionConfirmationMini confirmation)
        => Navigate<BuyConcessionsConfirmationViewModel, BuyConcessionsConfirmationViewModel.Parameters>(new BuyConcessionsConfirmationViewModel.Parameters
        {
            EmailId = confirmation.Email,
            ConfirmationId = confirmation.Confirmation
        });
}

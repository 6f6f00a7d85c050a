/*
 * Adapts a membership payment summary for the purchase history list, taking its product image and
 * membership type for display.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// A membership payment in the purchase history; tapping it opens that payment's confirmation.
/// </summary>
public class SubscriptionTransactionViewModel : TransactionViewModel<SubscriptionConfirmationMini>
{
    public SubscriptionTransactionViewModel(SubscriptionConfirmationMini confirmation) : base(confirmation)
    {
        ImageUrl = confirmation.ProductImageUrl;
        Description = confirmation.MembershipType;
    }

    /// <summary>
    /// Only the confirmation number is passed, so LoadDataFromService makes the confirmation screen
    /// fetch the full record; LaunchedFromSignUp stays false.
    /// </summary>
    protected override Task ViewTransaction(SubscriptionConfirmationMini confirmation)
        => Navigate<SubscriptionConfirmationViewModel, SubscriptionConfirmationViewModel.Parameters>(new SubscriptionConfirmationViewModel.Parameters
        {
            ConfirmationId = confirmation.Confirmation,
            LoadDataFromService = true
        });
}

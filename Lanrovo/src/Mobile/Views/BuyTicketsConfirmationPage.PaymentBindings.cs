/*
 * Binds the confirmation page's labels, lists, visibility flags, image taps and buttons to view
 * model members, all in the constructor. Each binding gives only a path, so it resolves against
 * the page's BindingContext and takes effect once that context is set. The nameof paths are
 * checked at compile time. The dotted string paths into nested objects resolve only at run time,
 * so renaming one of those properties leaves its element silently unbound.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
    public BuyTicketsConfirmationPage()
    {
        // This must run first because it creates the named XAML elements used below, which are
        // null until it runs.
        InitializeComponent();

        lblPurchaseDate.SetBinding(Label.TextProperty, nameof(BuyTicketsConfirmationViewModel.PurchaseDateOnlyString));

        // Each tappable image gets its own recognizer, and all three recognizers bind to the same
        // ShowDetailCommand.
        var mapPointTap = new TapGestureRecognizer();
        mapPointTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BuyTicketsConfirmationViewModel.ShowDetailCommand));
        imgMapPoint.GestureRecognizers.Add(mapPointTap);

        lbwPayments.SetBinding(ItemsView.ItemsSourceProperty, "TicketConfirmationViewModel.TicketConfirmation.Payments");

        lblPurchaseAmount.SetBinding(Label.TextProperty, "ConfirmationViewModel.PurchaseAmountString");

        refundableDate.SetBinding(IsVisibleProperty, "TicketConfirmationViewModel.ShowOldFullRefundMethod");

        lblRefundableDate.SetBinding(Label.TextProperty, nameof(BuyTicketsConfirmationViewModel.FullRefundDateOnlyString));

        var paymentDetailTap = new TapGestureRecognizer();
        paymentDetailTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BuyTicketsConfirmationViewModel.ShowDetailCommand));
        imgPaymentDetail.GestureRecognizers.Add(paymentDetailTap);

        // This list binds the same Payments collection as lbwPayments, so both lists show the same
        // items.
        lbwPaymentDetails.SetBinding(ItemsView.ItemsSourceProperty, "TicketConfirmationViewModel.TicketConfirmation.Payments");

        refundableOptions.SetBinding(IsVisibleProperty, "TicketConfirmationViewModel.HasPartialRefund");

        imgConnections.SetBinding(IsVisibleProperty, "TicketConfirmationViewModel.ShowConnectionsLayout");

        lblLoyaltyTotalMessage.SetBinding(Label.TextProperty, "TicketConfirmationViewModel.TicketConfirmation.LoyaltyConfirmation.TotalMessage");

        lbwLoyaltyResultMessages.SetBinding(ItemsView.ItemsSourceProperty, "TicketConfirmationViewModel.TicketConfirmation.LoyaltyConfirmation.LoyaltyResultMessages");

        var redeemablePointsTap = new TapGestureRecognizer();
        redeemablePointsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BuyTicketsConfirmationViewModel.ShowDetailCommand));
        imgRedeemablePoints.GestureRecognizers.Add(redeemablePointsTap);

        refundButton.SetBinding(Button.CommandProperty, nameof(BuyTicketsConfirmationViewModel.RefundCommand));
        // The refund button takes its command and its visibility from two separate view model
        // members.
        refundButton.SetBinding(IsVisibleProperty, nameof(BuyTicketsConfirmationViewModel.ShowRefundLink));

        guestServiceButton.SetBinding(Button.CommandProperty, nameof(BuyTicketsConfirmationViewModel.GuestServicesCommand));

        termsAndConditionsButton.SetBinding(Button.CommandProperty, nameof(BuyTicketsConfirmationViewModel.TermsAndConditionsCommand));
    }
}

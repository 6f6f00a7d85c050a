/*
 * Connects the concessions purchase confirmation page's labels, layouts, lists, buttons and tap
 * gestures to values and commands on its view model, all inside the partial method SetupBindings.
 * Each binding passes GetTuple a lambda naming the object read, a lambda that walks the same path
 * with null checks and returns the value paired with true, and for two-way bindings on nested
 * paths a setter that writes back only when that path is non-null. Values come from three places:
 * ConcessionsConfirmationViewModel.Confirmation, ConfirmationViewModel, or properties and commands
 * on the page's view model itself.
 */
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<BuyConcessionsConfirmationViewModel>
    {
        #region Properties

        /// <summary>
        /// Setup the bindings.
        /// </summary> 
        partial void SetupBindings()
        {
            #region Page level items

            // When the view model, ConcessionsConfirmationViewModel or Confirmation is null, the
            // ternary returns default for the tuple, which gives the value its type's default and
            // the flag false instead of throwing; the first lambda, unlike this one, has no null
            // checks.
            OfflineMessageLabel
                .BindTwoWay(GetTuple(a => a.ConcessionsConfirmationViewModel.Confirmation,
                                     a => a?.ConcessionsConfirmationViewModel?.Confirmation != null
                                     ? (a.ConcessionsConfirmationViewModel.Confirmation.ConcessionInstruction, true)
                                     : default,
                                     (a, b) =>
                                     {
                                         // The setter repeats the getter's null check, so a value
                                         // coming back while Confirmation is absent is dropped
                                         // rather than raising a NullReferenceException.
                                         if (a?.ConcessionsConfirmationViewModel?.Confirmation != null)
                                         {
                                             a.ConcessionsConfirmationViewModel.Confirmation.ConcessionInstruction = b;
                                         }
                                     }), ViewModel);

            #endregion

            #region All payments

            // This layout and the separator below read the same ShowCardVerificationMessage flag
            // from the view model itself (source a => a), so they always receive the same value;
            // only a null view model yields default.
            CardVerificationLayout
                .Bind(GetTuple(a => a,
                               a => a != null
                                    ? (a.ShowCardVerificationMessage, true)
                                    : default), ViewModel);

            CardVerificationSeparator
                .Bind(GetTuple(a => a,
                               a => a != null
                                    ? (a.ShowCardVerificationMessage, true)
                                    : default), ViewModel);

            // Two-way binding of the card verification text on Confirmation, guarded on both the
            // read and the write-back path exactly like the instruction text above.
            CardVerificationLbl
                .BindTwoWay(GetTuple(a => a.ConcessionsConfirmationViewModel.Confirmation,
                                     a => a?.ConcessionsConfirmationViewModel?.Confirmation != null
                                     ? (a.ConcessionsConfirmationViewModel.Confirmation.CardVerificationMessage, true)
                                     : default,
                                     (a, b) =>
                                     {
                                         if (a?.ConcessionsConfirmationViewModel?.Confirmation != null)
                                         {
                                             a.ConcessionsConfirmationViewModel.Confirmation.CardVerificationMessage = b;
                                         }
                                     }), ViewModel);

            #endregion

            #region Purchase date

            // The date string is read from the view model directly rather than from Confirmation,
            // so the only null check is on the view model.
            PurchaseDate
                .BindTwoWay(GetTuple(a => a,
                                     a => a != null
                                     ? (a.PurchaseDateOnlyString, true)
                                     : default), ViewModel);

            // ShowDetailCommand is also bound to IconImageButton and
            // ShowMoreDetailsTapGestureRecognizer, so all three controls invoke the same command
            // instance.
            ShowMoreDetailImageButton
                .BindCommand(GetTuple(a => a.ShowDetailCommand,
                                      a => a != null
                                           ? (a.ShowDetailCommand, true)
                                           : default), ViewModel);

            // ReversedOrderListView binds the same Confirmation.Payments with an identical setter,
            // so an assignment through either list replaces the one collection both lists read.
            CustomListView
                .BindTwoWay(GetTuple(a => a.ConcessionsConfirmationViewModel.Confirmation,
                                    a => a?.ConcessionsConfirmationViewModel?.Confirmation != null
                                         ? (a.ConcessionsConfirmationViewModel.Confirmation.Payments, true)
                                         : default,
                                    (a, b) =>
                                    {
                                        if (a?.ConcessionsConfirmationViewModel?.Confirmation != null)
                                        {
                                            a.ConcessionsConfirmationViewModel.Confirmation.Payments = b;
                                        }
                                    }), ViewModel);

            #endregion

            #region Purchase Details

            // This reads from ConfirmationViewModel, a different child than
            // ConcessionsConfirmationViewModel, so a null ConcessionsConfirmationViewModel does
            // not affect this label.
            PurchaseAmountLabel
                .BindTwoWay(GetTuple(a => a.ConfirmationViewModel,
                                     a => a?.ConfirmationViewModel != null
                                        ? (a.ConfirmationViewModel.PurchaseAmountString, true)
                                        : default), ViewModel);

            #endregion

            #region Full refund section

            // The full refund layout receives ShowOldFullRefundMethod; a null
            // ConcessionsConfirmationViewModel gives default, so the bound flag is false.
            FullRefundLayout
                .Bind(GetTuple(a => a.ConcessionsConfirmationViewModel,
                               a => a?.ConcessionsConfirmationViewModel != null
                                    ? (a.ConcessionsConfirmationViewModel.ShowOldFullRefundMethod, true)
                                    : default), ViewModel);

            // Like the purchase date, the refund date string comes straight from the view model,
            // and only a null view model falls back to default.
            RefundDateLabel
                .BindTwoWay(GetTuple(a => a,
                                     a => a != null
                                          ? (a.FullRefundDateOnlyString, true)
                                          : default), ViewModel);

            // Another control bound to ShowDetailCommand, the same command as the purchase date
            // section's button.
            IconImageButton
                .BindCommand(GetTuple(a => a.ShowDetailCommand,
                                      a => a != null
                                           ? (a.ShowDetailCommand, true)
                                           : default), ViewModel);

            // Same getter and setter on Confirmation.Payments as CustomListView; no reordering
            // happens in this binding itself.
            ReversedOrderListView
                .BindTwoWay(GetTuple(a => a.ConcessionsConfirmationViewModel.Confirmation,
                                    a => a?.ConcessionsConfirmationViewModel?.Confirmation != null
                                         ? (a.ConcessionsConfirmationViewModel.Confirmation.Payments, true)
                                         : default,
                                    (a, b) =>
                                    {
                                        if (a?.ConcessionsConfirmationViewModel?.Confirmation != null)
                                        {
                                            a.ConcessionsConfirmationViewModel.Confirmation.Payments = b;
                                        }
                                    }), ViewModel);

            #endregion

            #region Partial refund section

            // The partial refund layout receives HasPartialRefund; a missing
            // ConcessionsConfirmationViewModel produces default, so false.
            PartialRefundsLayout
                .Bind(GetTuple(a => a.ConcessionsConfirmationViewModel,
                               a => a?.ConcessionsConfirmationViewModel != null
                                    ? (a.ConcessionsConfirmationViewModel.HasPartialRefund, true)
                                    : default), ViewModel);

            #endregion

            #region Order Summary

            // The order summary layout takes ShowConnectionsLayout from ConfirmationViewModel, not
            // from the concessions view model used by the loyalty labels inside this region.
            OrderSummaryLayout
                .Bind(GetTuple(a => a.ConfirmationViewModel,
                               a => a?.ConfirmationViewModel != null
                                    ? (a.ConfirmationViewModel.ShowConnectionsLayout, true)
                                    : default), ViewModel);

            // The path is one level deeper, so four null checks are needed; for example, with
            // Confirmation present but LoyaltyConfirmation null the getter returns default and the
            // setter ignores any value written back.
            LoyaltyBalanceLabel
                .BindTwoWay(GetTuple(a => a.ConcessionsConfirmationViewModel.Confirmation.LoyaltyConfirmation,
                                     a => a?.ConcessionsConfirmationViewModel?.Confirmation?.LoyaltyConfirmation != null
                                          ? (a.ConcessionsConfirmationViewModel.Confirmation.LoyaltyConfirmation.TotalMessage, true)
                                          : default,
                                    (a, b) =>
                                    {
                                        if (a?.ConcessionsConfirmationViewModel?.Confirmation?.LoyaltyConfirmation != null)
                                        {
                                            a.ConcessionsConfirmationViewModel.Confirmation.LoyaltyConfirmation.TotalMessage = b;
                                        }
                                    }), ViewModel);

            // Binds the list of loyalty result messages through the same four-step guarded path as
            // the balance label, so both go empty together when LoyaltyConfirmation is null.
            ConnectionsList
                .BindTwoWay(GetTuple(a => a.ConcessionsConfirmationViewModel.Confirmation.LoyaltyConfirmation,
                                     a => a?.ConcessionsConfirmationViewModel?.Confirmation?.LoyaltyConfirmation != null
                                          ? (a.ConcessionsConfirmationViewModel.Confirmation.LoyaltyConfirmation.LoyaltyResultMessages, true)
                                          : default,
                                    (a, b) =>
                                    {
                                        if (a?.ConcessionsConfirmationViewModel?.Confirmation?.LoyaltyConfirmation != null)
                                        {
                                            a.ConcessionsConfirmationViewModel.Confirmation.LoyaltyConfirmation.LoyaltyResultMessages = b;
                                        }
                                    }), ViewModel);

            #endregion

            #region Actions

            // The block-bodied lambda returns the same result as the expression-bodied form used
            // elsewhere: the command with true, or default when the view model is null.
            ShowMoreDetailsTapGestureRecognizer
                .Bind(GetTuple(a => a.ShowDetailCommand,
                               a =>
                               {
                                   return a != null
                                          ? (a.ShowDetailCommand, true)
                                          : default;
                               }),
                      ViewModel);

            // The refund tap runs RefundCommand, while RefundLayout below receives ShowRefundLink;
            // both are read from the view model itself.
            RefundTapGestureRecognizer
                .Bind(GetTuple(a => a.RefundCommand,
                               a => a != null
                                         ? (a.RefundCommand, true)
                                         : default), ViewModel);

            // Receives the ShowRefundLink flag from the view model; a null view model gives
            // default, so false.
            RefundLayout
                .Bind(GetTuple(a => a.ShowRefundLink,
                               a => a != null
                                    ? (a.ShowRefundLink, true)
                                    : default), ViewModel);

            // The guest services tap runs GuestServicesCommand, read from the view model with the
            // same null check as the other commands.
            GuestServicesTapGestureRecognizer
                .Bind(GetTuple(a => a.GuestServicesCommand,
                               a => a != null
                                    ? (a.GuestServicesCommand, true)
                                    : default), ViewModel);

            #endregion
        }

        #endregion
    }
}

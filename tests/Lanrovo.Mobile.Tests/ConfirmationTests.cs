/*
 * Checks that ConcessionsString on a concession order takes the quantities in its attached refunds
 * off the ordered items, matched here by product name, without altering the order's own items.
 * Each test builds an order and a refund in memory, attaches the refund, then compares the
 * resulting text.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Tests;

/// <summary>
/// The order lines that the purchase history shows for a concession order with a refund.
/// </summary>
public class ConfirmationTests
{
    [Fact]
    public void RefundedItemsAreTakenOffEachTimeWithoutChangingTheOrder()
    {
        var order = new ConcessionConfirmation();
        order.ConcessionItems.Add(new ConcessionItem { ProductName = "Nachos", Quantity = 2 });
        var refund = new RefundConfirmation();
        refund.ConcessionItems.Add(new ConcessionItem { ProductName = "Nachos", Quantity = 1 });
        order.Refunds.Add(refund);

        Assert.Equal("1 Nachos", order.ConcessionsString());
        // A second call must give the same text, so the refund is not taken off twice.
        Assert.Equal("1 Nachos", order.ConcessionsString());
        // The stored line still holds the ordered quantity of 2.
        Assert.Equal(2, order.ConcessionItems[0].Quantity);
    }

    [Fact]
    public void ARefundIsSharedOutOverLinesOfTheSameProduct()
    {
        var order = new ConcessionConfirmation();
        order.ConcessionItems.Add(new ConcessionItem { ProductName = "Nachos", Quantity = 1 });
        order.ConcessionItems.Add(new ConcessionItem { ProductName = "Nachos", Quantity = 2 });
        var refund = new RefundConfirmation();
        refund.ConcessionItems.Add(new ConcessionItem { ProductName = "Nachos", Quantity = 2 });
        order.Refunds.Add(refund);

        // Ordered 1 + 2 = 3 Nachos, less 2 refunded, leaves 1, listed as a single line.
        Assert.Equal("1 Nachos", order.ConcessionsString());
    }
}

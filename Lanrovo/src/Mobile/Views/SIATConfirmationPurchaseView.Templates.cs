namespace Lanrovo.Mobile.Views;

/// <summary>
/// The named lists and the row-template holders (ConcessionItemTemplateLoader, CouponTemplateLoader, SubscriptionSavingTemplateLoader, PaymentTemplateLoader) that the code-built layout of
/// SIATConfirmationPurchaseView.xaml.cs uses; each row is built by the matching piece.
/// </summary>
public partial class SIATConfirmationPurchaseView
{
    private VerticalStackLayout ConcessionItemsRepeater;
    private VerticalStackLayout SubscriptionSavingsItemsRepeater;

    /// <summary>
    /// A food or drink line (SIATConfirmationPurchaseView.ConcessionItemTemplate.cs).
    /// </summary>
    private sealed class ConcessionItemTemplateLoader
    {
        internal SIATConfirmationPurchaseView root;
        internal object[] parentValues;

        internal object LoadDataTemplate() => root.LoadConcessionItemTemplate();
    }

    /// <summary>
    /// A coupon line (SIATConfirmationPurchaseView.CouponTemplate.cs).
    /// </summary>
    private sealed class CouponTemplateLoader
    {
        internal SIATConfirmationPurchaseView root;
        internal object[] parentValues;

        internal object LoadDataTemplate() => new CouponTemplate(root).LoadDataTemplate();
    }

    /// <summary>
    /// A Movie Club savings line (SIATConfirmationPurchaseView.SavingsTemplate.cs).
    /// </summary>
    private sealed class SubscriptionSavingTemplateLoader
    {
        internal SIATConfirmationPurchaseView root;
        internal object[] parentValues;

        internal object LoadDataTemplate() => root.LoadDataTemplate();
    }

    /// <summary>
    /// A payment of the order: its type and card, and the amount.
    /// </summary>
    private sealed class PaymentTemplateLoader
    {
        internal SIATConfirmationPurchaseView root;
        internal object[] parentValues;

        internal object LoadDataTemplate()
        {
            var type = new Label();
            type.SetBinding(Label.TextProperty, "PaymentType");
            var card = new Label { Margin = new Thickness(10, 0, 0, 0) };
            card.SetBinding(Label.TextProperty, "CardNumber");
            var amount = new Label { HorizontalTextAlignment = TextAlignment.End };
            amount.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:C}"));
            var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) } };
            grid.Add(new HorizontalStackLayout { Children = { type, card } }, 0);
            grid.Add(amount, 1);
            return grid;
        }
    }
}

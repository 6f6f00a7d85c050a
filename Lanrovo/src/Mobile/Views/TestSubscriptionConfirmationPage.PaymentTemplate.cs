/*
 * Builds in code the item template for a payment entry. Each item is a grid of two columns and two
 * rows: the first row shows the payment type beside the converted card number, and the second row
 * shows an amount in the narrow right column. Styles and converters come from resource keys
 * through FindResource.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using System.Threading.Channels;

namespace Lanrovo.Mobile.Views;

public partial class TestSubscriptionConfirmationPage : TalvabexContentPage<TestSubscriptionConfirmationViewModel>
{
    private DataTemplate CreatePaymentTemplate()
    {
        // The factory runs for each created item, so every item gets its own grid, labels and name
        // scope.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                },
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                },
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };

            // A separate scope per grid lets each item register the same "PaymentLabel" name
            // without a clash.
            var nameScope = new NameScope();
            NameScope.SetNameScope(grid, nameScope);

            var paymentTypeLabel = new Label
            {
                Margin = new Thickness(0d, 0d, 10d, 0d),
                Style = (Style)FindResource("tl_RewardDescTextStyle")
            };
            paymentTypeLabel.SetBinding(Label.TextProperty, new Binding("PaymentType"));

            var cardNumberLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindResource("tl_RewardDescTextStyle")
            };
            cardNumberLabel.SetBinding(Label.TextProperty, new Binding("CardNumber",
                converter: (IValueConverter)FindResource("paymentCardNumberConverter")));

            var paymentStack = new HorizontalStackLayout();
            paymentStack.Children.Add(paymentTypeLabel);
            paymentStack.Children.Add(cardNumberLabel);
            Grid.SetColumn(paymentStack, 0);
            Grid.SetRow(paymentStack, 0);
            grid.Children.Add(paymentStack);

            var paymentLabel = new Label
            {
                StyleId = "PaymentLabel",
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)FindResource("tl_RewardDescTextStyle"),
                WidthRequest = 75d
            };
            ((INameScope)nameScope).RegisterName("PaymentLabel", paymentLabel);
            // Path "." binds the whole item, so the converter receives the payment object rather
            // than one of its properties.
            paymentLabel.SetBinding(Label.TextProperty, new Binding(".",
                converter: (IValueConverter)FindResource("paymentToAmountConverter")));
            // The right column is Auto-sized, so this label's 75-unit WidthRequest sets that
            // column's width.
            Grid.SetColumn(paymentLabel, 1);
            Grid.SetRow(paymentLabel, 1);
            grid.Children.Add(paymentLabel);

            return grid;
        });
    }

    /// <summary>
    /// Page resources are checked before application resources, so a page entry wins when both have
    /// the key. Returns null if neither has it, and the casts at the call sites then yield a null
    /// style or converter.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;

        return null;
    }
}

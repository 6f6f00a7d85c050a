/*
 * Builds the visual tree for one payment row of a data template. The row is a two-column grid. The
 * star-width first column holds a horizontal stack with the payment type and the converted card
 * number. The auto-width second column holds an end-aligned amount label of fixed width, bound to
 * the whole row item. Styles and converters are looked up by key, first through the resources of
 * the parents in parentValues, then in the application resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Lanrovo.Mobile.Views
{
    public partial class SubscriptionConfirmationPage : global::Lanrovo.Mobile.Views.TalvabexContentPage<global::Lanrovo.Mobile.ViewModels.SubscriptionConfirmationViewModel>
    {
        private sealed partial class PaymentRowTemplate
        {
            internal object LoadDataTemplate()
            {
                var paymentGrid = new Grid();
                var nameScope = new NameScope();
                // Each call makes a fresh grid with its own name scope, so the "PaymentLabel" name
                // registered below does not clash between rows.
                NameScope.SetNameScope(paymentGrid, nameScope);

                paymentGrid.ColumnSpacing = 0d;
                paymentGrid.RowSpacing = 0d;
                paymentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                paymentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var paymentStack = new HorizontalStackLayout();
                Grid.SetColumn(paymentStack, 0);

                var paymentTypeLabel = new Label();
                paymentTypeLabel.Margin = new Thickness(0d, 0d, 10d, 0d);
                paymentTypeLabel.SetValue(VisualElement.StyleProperty, FindResource("tl_RewardDescTextStyle"));
                paymentTypeLabel.SetBinding(Label.TextProperty, new Binding("PaymentType"));
                paymentStack.Children.Add(paymentTypeLabel);

                var cardNumberLabel = new Label();
                cardNumberLabel.LineBreakMode = LineBreakMode.WordWrap;
                cardNumberLabel.SetValue(VisualElement.StyleProperty, FindResource("tl_RewardDescTextStyle"));
                // If the key is missing or the resource is not an IValueConverter, the cast yields
                // null and CardNumber is shown without conversion.
                cardNumberLabel.SetBinding(Label.TextProperty, new Binding("CardNumber", converter: FindResource("paymentCardNumberConverter") as IValueConverter));
                paymentStack.Children.Add(cardNumberLabel);
                paymentGrid.Children.Add(paymentStack);

                var paymentLabel = new Label();
                ((INameScope)nameScope).RegisterName("PaymentLabel", paymentLabel);
                if (paymentLabel.StyleId == null)
                    paymentLabel.StyleId = "PaymentLabel";
                Grid.SetColumn(paymentLabel, 1);
                paymentLabel.HorizontalTextAlignment = TextAlignment.End;
                paymentLabel.SetValue(VisualElement.StyleProperty, FindResource("tl_RewardDescTextStyle"));
                // Path "." binds to the row's binding context itself, so the converter receives
                // the whole payment item rather than one property.
                paymentLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FindResource("paymentToAmountConverter") as IValueConverter));
                paymentLabel.WidthRequest = 75d;
                paymentGrid.Children.Add(paymentLabel);

                return paymentGrid;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // Order matters: the first parent whose created dictionary contains the key
                    // wins, and parents whose resources were never created are skipped.
                    foreach (var parent in parentValues)
                    {
                        if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;

                // Null means no dictionary held the key.
                return null;
            }
        }
    }
}

using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class TicketConfirmationPurchaseView : TalvabexContentView
    {
        private sealed class CouponTemplate
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0d,
                    IsVisible = true,
                    RowSpacing = 0d
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var titleLabel = new Label
                {
                    Margin = new Thickness(0d, 20d, 0d, 0d),
                    FontSize = 16d,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindResource("tl_HeaderEmphasizedStyle") as Style
                };
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                grid.Children.Add(titleLabel);

                var promoCodeLabel = new Label
                {
                    FontSize = 11d
                };
                Grid.SetRow(promoCodeLabel, 1);
                Grid.SetColumn(promoCodeLabel, 0);
                promoCodeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PromoCode", converter: FindResource("HasTextConverter") as IValueConverter));
                promoCodeLabel.Style = FindResource("tl_Emphasized14Style") as Style;
                promoCodeLabel.SetBinding(Label.TextProperty, new Binding("PromoCode", stringFormat: "({0})"));
                promoCodeLabel.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(promoCodeLabel);

                var amountLabel = new Label
                {
                    Margin = new Thickness(0d, 20d, 0d, 0d),
                    HorizontalOptions = LayoutOptions.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindResource("tl_Emphasized14Style") as Style
                };
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 1);
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: FindResource("CurrencyConverter") as IValueConverter, converterParameter: "P"));
                grid.Children.Add(amountLabel);

                var separator = new SeparatorLine
                {
                    Margin = new Thickness(0d, 20d, 0d, 0d)
                };
                Grid.SetRow(separator, 2);
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                return grid;
            }

            private static object FindResource(string key)
            {
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
                    return value;
                return null;
            }
        }
    }
}

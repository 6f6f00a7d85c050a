/*
 * Builds the data template that renders each coupon in the refund detail view as a small grid,
 * with the title, an optional promo code, the amount and a separator line. Styles and converters
 * are looked up by key through GetResource, which checks the view's own resources first and then
 * the application's.
 */
using System.Resources;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;

using FFImageLoading.Maui;
using Lanrovo.Mobile.Common;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Plugin.Maui.AppRating;
using Lanrovo.Mobile.Converters;
using Mopups.Pages;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using FFImageLoading.Maui;
using FFImageLoading.Work;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;
public partial class TicketRefundsDetailView : TalvabexContentView
{
    private DataTemplate CreateCouponTemplate()
    {
        return new DataTemplate(() =>
        {
            // Column 0 stretches for text, and column 1 sizes to fit the amount; the three rows
            // hold the title, the promo code and the separator.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                IsVisible = true,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var titleLabel = new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = GetResource("tl_HeaderEmphasizedStyle") as Style
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Coupon.Title)));
            grid.Add(titleLabel, 0, 0);

            var promoCodeLabel = new Label
            {
                FontSize = 11,
                Style = GetResource("tl_Emphasized14Style") as Style,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Visibility follows the promo code through the "StringEmptyBoolean" converter; if
            // that key is not found, the cast yields null and the binding runs without a
            // converter.
            promoCodeLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(nameof(Coupon.PromoCode), converter: GetResource("StringEmptyBoolean") as IValueConverter));
            // The format wraps the code in parentheses, so "SAVE10" is shown as "(SAVE10)".
            promoCodeLabel.SetBinding(Label.TextProperty, new Binding(nameof(Coupon.PromoCode), stringFormat: "({0})"));
            grid.Add(promoCodeLabel, 0, 1);

            var amountLabel = new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = GetResource("tl_Emphasized14Style") as Style
            };
            // The amount passes through the resource-supplied currency converter with the
            // parameter "P" and sits right-aligned in column 1 beside the title.
            amountLabel.SetBinding(Label.TextProperty,
                new Binding(nameof(Coupon.Amount), converter: GetResource("CurrencyConverter") as IValueConverter, converterParameter: "P"));
            grid.Add(amountLabel, 1, 0);

            var separator = new SeparatorLine
            {
                Margin = new Thickness(0, 20, 0, 0)
            };
            // Spanning both columns lets the separator run beneath the amount as well as the text.
            Grid.SetColumnSpan(separator, 2);
            grid.Add(separator, 0, 2);

            return grid;
        });
    }

    /// <summary>
    /// Returns null when the key is in neither dictionary or there is no current application, so
    /// callers' "as" casts give a null style or converter.
    /// </summary>
    private object GetResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        return Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) ? value : null;
    }
}

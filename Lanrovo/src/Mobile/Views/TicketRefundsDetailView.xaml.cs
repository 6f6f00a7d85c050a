/*
 * Builds a card in code that shows one ticket refund. The card has a header date, a row for each
 * showtime, optional premium, delivery and online fee sections, tax and total lines, and a list of
 * payments. LoadRefundDetailTemplate puts a vertical stack inside a shadowed Border. Most controls
 * bind to the item's BindingContext, but the header binds through an element named
 * "RefundDetailView". Repeating sections are BindableLayouts whose rows come from
 * CreateShowtimeItemView, CreateCouponTemplate and a PaymentRowTemplate. Every style, converter
 * and color is fetched through LookupResource, which checks the view's resources before the
 * application's.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.Views
{
    public partial class TicketRefundsDetailView : TalvabexContentView
    {
        /// <summary>
        /// Returns the finished Border typed as object, the shape a DataTemplate content factory
        /// takes. Nothing is bound to a concrete context here, so every binding resolves once the
        /// returned tree receives its BindingContext.
        /// </summary>
        private object LoadRefundDetailTemplate()
        {
            // A positive offset on both axes casts the 30%-opaque black shadow down and to the
            // right of the card.
            var border = new Border
            {
                Shadow = new Shadow
                {
                    Brush = Brush.Black,
                    Offset = new Point(6d, 6d),
                    Radius = 6f,
                    Opacity = 0.3f
                }
            };
            // Each call gets its own NameScope on its Border, so "MovieRepeater" is registered
            // once per card and repeated cards don't share or clash on that name.
            var nameScope = new NameScope();
            NameScope.SetNameScope(border, nameScope);

            // The 20-unit margin insets all sections from the Border edges; Spacing 0 leaves the
            // gaps to each child's own margins.
            var content = new VerticalStackLayout
            {
                Spacing = 0d,
                Margin = new Thickness(20d)
            };

            var headerLabel = new Label
            {
                Margin = new Thickness(0d, 15d, 0d, 15d),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("sectionHeaderStyle"),
                VerticalTextAlignment = TextAlignment.Start
            };
            // The path begins with "BindingContext." because the source is the element found by
            // name, not a context. The header date therefore comes from that element's context
            // rather than from this card's item. FindByName runs once, when the card is built.
            headerLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.RefundHeaderDateString", source: FindByName("RefundDetailView")));
            content.Children.Add(headerLabel);

            var movieRepeater = new VerticalStackLayout
            {
                Spacing = 0d,
                StyleId = "MovieRepeater"
            };
            ((INameScope)nameScope).RegisterName("MovieRepeater", movieRepeater);
            // "Showtimes", the "RefundConfirmation." paths and the fee and coupon members resolve
            // against the item's BindingContext, the RefundConfirmationViewModel of one refund.
            movieRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "Showtimes");
            // Passing the method group makes the DataTemplate call CreateShowtimeItemView once per
            // showtime, so each row gets fresh controls.
            BindableLayout.SetItemTemplate(movieRepeater, new DataTemplate(CreateShowtimeItemView));
            content.Children.Add(movieRepeater);

            // The separator sits between the showtime list and the fee sections, and it stays
            // visible whichever fee sections are hidden.
            content.Children.Add(new SeparatorLine());

            // Each fee section uses the same grid shape. A Star title column takes the remaining
            // width, and an Auto amount column is sized to its text and right-aligned.
            var premiumGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
                ColumnSpacing = 0d,
                RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
                RowSpacing = 0d
            };
            // The separator is a child of this grid, so hiding it with ShowPremiumUpcharges also
            // removes that separator and leaves no stray line.
            premiumGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowPremiumUpcharges");

            var premiumTitleLabel = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_DescriptionHeader16Style"),
                Text = "Premium Upgrades"
            };
            premiumGrid.Add(premiumTitleLabel, 0, 0);

            var premiumAmountLabel = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_Regular14Style")
            };
            premiumAmountLabel.SetBinding(Label.TextProperty, "PremiumUpchargeString");
            premiumGrid.Add(premiumAmountLabel, 1, 0);

            var premiumDescriptionLabel = new Label
            {
                Margin = new Thickness(0d, 6d, 0d, 0d),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_DescriptionTextStyle"),
                Text = "Upcharges apply for XD, 3D, and other premium formats."
            };
            premiumGrid.Add(premiumDescriptionLabel, 0, 1);
            // Spanning both columns lets the fixed description wrap across the full card width
            // instead of being squeezed into the title column.
            Grid.SetColumnSpan(premiumDescriptionLabel, 2);

            var premiumSeparator = new SeparatorLine { Margin = new Thickness(0d, 20d, 0d, 0d) };
            premiumGrid.Add(premiumSeparator, 0, 2);
            Grid.SetColumnSpan(premiumSeparator, 2);
            content.Children.Add(premiumGrid);

            var couponRepeater = new VerticalStackLayout { Spacing = 0d };
            couponRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "Coupons");
            // CreateCouponTemplate is called once here, so one template instance serves every
            // coupon row.
            BindableLayout.SetItemTemplate(couponRepeater, CreateCouponTemplate());
            content.Children.Add(couponRepeater);

            // This grid has only two rows because the delivery fee section has no description
            // line, just the title/amount row and its separator.
            var deliveryFeeGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
                ColumnSpacing = 0d,
                RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
                RowSpacing = 0d
            };
            deliveryFeeGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowConcessionsDeliveryFee");

            // The explicit FontSize is a local value, so it takes precedence over any font size
            // the DescriptionHeader16 style sets.
            var deliveryFeeTitleLabel = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                FontSize = 16d,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_DescriptionHeader16Style"),
                Text = "Concessions Delivery Fee"
            };
            deliveryFeeGrid.Add(deliveryFeeTitleLabel, 0, 0);

            var deliveryFeeAmountLabel = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_Regular14Style")
            };
            deliveryFeeAmountLabel.SetBinding(Label.TextProperty, "ConcessionsDeliveryFeeString");
            deliveryFeeGrid.Add(deliveryFeeAmountLabel, 1, 0);

            var deliveryFeeSeparator = new SeparatorLine { Margin = new Thickness(0d, 20d, 0d, 0d) };
            deliveryFeeGrid.Add(deliveryFeeSeparator, 0, 1);
            Grid.SetColumnSpan(deliveryFeeSeparator, 2);
            content.Children.Add(deliveryFeeGrid);

            var onlineFeeGrid = new Grid
            {
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
                RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) }
            };
            // The online fee section differs from the premium section in one way: its description
            // is bound (OnlineFeeSubTotalDescription) rather than fixed text.
            onlineFeeGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowOnlineFeeSubTotal");

            var onlineFeeTitleLabel = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_DescriptionHeader16Style"),
                Text = "Online Ticket Fees"
            };
            onlineFeeGrid.Add(onlineFeeTitleLabel, 0, 0);

            var onlineFeeAmountLabel = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_Regular14Style")
            };
            onlineFeeAmountLabel.SetBinding(Label.TextProperty, "OnlineFeeSubTotalString");
            onlineFeeGrid.Add(onlineFeeAmountLabel, 1, 0);

            var onlineFeeDescriptionLabel = new Label
            {
                Margin = new Thickness(0d, 6d, 0d, 0d),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_DescriptionTextStyle")
            };
            onlineFeeDescriptionLabel.SetBinding(Label.TextProperty, "OnlineFeeSubTotalDescription");
            onlineFeeGrid.Add(onlineFeeDescriptionLabel, 0, 1);
            Grid.SetColumnSpan(onlineFeeDescriptionLabel, 2);

            var onlineFeeSeparator = new SeparatorLine { Margin = new Thickness(0d, 20d, 0d, 0d) };
            onlineFeeGrid.Add(onlineFeeSeparator, 0, 2);
            Grid.SetColumnSpan(onlineFeeSeparator, 2);
            content.Children.Add(onlineFeeGrid);

            // This grid is always shown. RowSpacing 20 spaces the tax row, its separator, the
            // total row and its separator evenly, so the children carry no margins of their own.
            var totalsGrid = new Grid
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
                ColumnSpacing = 0d,
                RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
                RowSpacing = 20d
            };

            var taxTitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_DescriptionHeader16Style"),
                Text = "Tax"
            };
            totalsGrid.Add(taxTitleLabel, 0, 0);

            var taxAmountLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_Regular14Style")
            };
            // CurrencyConverter formats the raw RefundTax value; the fee sections above bind
            // prebuilt "...String" properties instead. If the key is missing, the cast of null
            // gives a converter-less binding.
            taxAmountLabel.SetBinding(Label.TextProperty, new Binding("RefundConfirmation.RefundTax", converter: (IValueConverter)LookupResource("CurrencyConverter")));
            totalsGrid.Add(taxAmountLabel, 1, 0);

            var taxSeparator = new BoxView { HeightRequest = 1d };
            // SetAppTheme takes the light-theme color first and the dark-theme color second, so
            // this line follows the system theme while the app runs.
            taxSeparator.SetAppTheme(BoxView.ColorProperty, LookupResource("separatorColor_1"), LookupResource("separatorColor_2"));
            totalsGrid.Add(taxSeparator, 0, 1);
            Grid.SetColumnSpan(taxSeparator, 2);

            var totalTitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_HeaderStyle"),
                Text = "Total"
            };
            totalsGrid.Add(totalTitleLabel, 0, 2);

            var totalAmountLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_HeaderStyle")
            };
            totalAmountLabel.SetBinding(Label.TextProperty, new Binding("RefundConfirmation.RefundTotal", converter: (IValueConverter)LookupResource("CurrencyConverter")));
            totalsGrid.Add(totalAmountLabel, 1, 2);

            var totalSeparator = new BoxView { HeightRequest = 1d };
            totalSeparator.SetAppTheme(BoxView.ColorProperty, LookupResource("separatorColor_1"), LookupResource("separatorColor_2"));
            totalsGrid.Add(totalSeparator, 0, 3);
            Grid.SetColumnSpan(totalSeparator, 2);
            content.Children.Add(totalsGrid);

            var paymentsTitleLabel = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)LookupResource("tl_HeaderStyle"),
                Text = "Payments"
            };
            // The "Payments" heading is always shown, even when RefundConfirmation.Payments is
            // empty.
            content.Children.Add(paymentsTitleLabel);

            var paymentRepeater = new VerticalStackLayout
            {
                Margin = new Thickness(0d, 10d, 0d, 20d),
                Spacing = 10d
            };
            paymentRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "RefundConfirmation.Payments");
            // One PaymentRowTemplate instance is created, and its LoadDataTemplate method is
            // passed as the factory, so the DataTemplate calls it for each payment row.
            BindableLayout.SetItemTemplate(paymentRepeater, new DataTemplate(new RefundTemplates.PaymentRowTemplate().LoadDataTemplate));
            content.Children.Add(paymentRepeater);

            // The stack becomes the Border's only content, making the Border the root the caller
            // gets.
            border.Content = content;
            return border;
        }

        /// <summary>
        /// Callers cast the result straight to Style, IValueConverter or a color value. A missing
        /// key yields null, which means "no style" or "no converter", but a value of the wrong type
        /// throws InvalidCastException at the cast.
        /// </summary>
        private object LookupResource(string key)
        {
            // The view's own Resources are checked first, so a key defined here overrides the
            // application-wide one of the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // App-level resources are the fallback. The null check on Application.Current covers
            // code that runs before an application instance exists.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // Returns null when neither dictionary has the key; no exception is raised for a
            // missing resource.
            return null;
        }
    }
}

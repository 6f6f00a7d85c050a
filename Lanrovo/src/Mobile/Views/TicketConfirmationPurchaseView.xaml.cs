/*
 * Builds a ticket purchase confirmation layout in code inside a shadowed border, binding dates,
 * showtimes, upcharges, coupons, tax, totals, savings and payments to the binding context.
 * Optional sections are visible only while their ConfirmationViewModel Show flags are true. Styles
 * and converters are looked up in the view's resources first, then the application's.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Converters;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.Views;

[XamlFilePath("Views\\BuyTickets\\TicketConfirmationPurchaseView.xaml")]
public partial class TicketConfirmationPurchaseView : TalvabexContentView
{
    /// <summary>
    /// Repeats one item layout per entry of ConfirmationViewModel.Showtimes.
    /// </summary>
    private VerticalStackLayout MovieRepeater;
    /// <summary>
    /// Repeats one item per subscription saving, inside a parent hidden when
    /// ShowSubscriptionSavings is false.
    /// </summary>
    private VerticalStackLayout SubscriptionSavingsItemsRepeater;

    /// <summary>
    /// Builds the view tree in code; MovieRepeater and SubscriptionSavingsItemsRepeater must be
    /// assigned here to satisfy MemberNotNull.
    /// </summary>
    [MemberNotNull(nameof(MovieRepeater))]
    [MemberNotNull(nameof(SubscriptionSavingsItemsRepeater))]
    private void InitializeComponent()
    {
        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);

        this.SetAppTheme<object>(VisualElement.BackgroundColorProperty,
            FindStaticResource("backgroundColor_1"),
            FindStaticResource("backgroundColor_2"));

        var _ConfirmationShadow = new Shadow
        {
            Brush = Brush.Black,
            Offset = new Point(6d, 6d),
            Radius = 6f,
            Opacity = 0.3f
        };
        var _Border = new Border
        {
            Shadow = _ConfirmationShadow
        };

        var _VerticalStackLayout = new VerticalStackLayout
        {
            Spacing = 0d,
            Margin = new Thickness(20d)
        };

        var _headerTitle = new Label
        {
            Margin = new Thickness(0d, 15d, 0d, 15d),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("sectionHeaderStyle"),
            VerticalTextAlignment = TextAlignment.Start
        };
        _headerTitle.SetBinding(Label.TextProperty, new Binding("PurchaseHeaderDateString"));
        _VerticalStackLayout.Children.Add(_headerTitle);

        var _headerHorizontalLine = new SeparatorLine
        {
            Margin = new Thickness(0d, 0d, 0d, 0d)
        };
        _VerticalStackLayout.Children.Add(_headerHorizontalLine);

        var _MovieRepeater = new VerticalStackLayout
        {
            Spacing = 0d
        };
        nameScope.RegisterName("MovieRepeater", _MovieRepeater);
        if (_MovieRepeater.StyleId == null)
            _MovieRepeater.StyleId = "MovieRepeater";
        MovieRepeater = _MovieRepeater;
        _MovieRepeater.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ConfirmationViewModel.Showtimes"));
        BindableLayout.SetItemTemplate(_MovieRepeater, new DataTemplate(() =>
        {
            var showtimeLayout = new VerticalStackLayout
            {
                Margin = new Thickness(10d, 0d, 10d, 0d)
            };
            // Each item is a ConfirmationShowtimeViewModel: its showtime's start and auditorium.
            var movieLayout = new VerticalStackLayout();

            var _title = new Label
            {
                Style = (Style)FindStaticResource("tl_CaptionHeaderDataStyle")
            };
            _title.SetBinding(Label.TextProperty, new Binding("Showtime.StartTime", stringFormat: "{0: MMM d, yyyy • }"));
            movieLayout.Children.Add(_title);

            var _showtimeLabel = new Label
            {
                Style = (Style)FindStaticResource("tl_HeaderStyle")
            };
            _showtimeLabel.SetBinding(Label.TextProperty, new Binding("Showtime.StartTime", stringFormat: "{0: h:mm tt}"));
            movieLayout.Children.Add(_showtimeLabel);

            var _auditoriumLabel = new Label
            {
                Style = (Style)FindStaticResource("tl_HeaderStyle")
            };
            _auditoriumLabel.SetBinding(Label.TextProperty, new Binding("AuditoriumCaption"));
            movieLayout.Children.Add(_auditoriumLabel);

            var _image = new Image
            {
                Margin = new Thickness(0d, 0d, 0d, 15d)
            };
            movieLayout.Children.Add(_image);

            var horizontalLine = new SeparatorLine
            {
                Margin = new Thickness(0d, 5d, 0d, 0d)
            };
            movieLayout.Children.Add(horizontalLine);

            showtimeLayout.Children.Add(movieLayout);
            return showtimeLayout;
        }));
        _VerticalStackLayout.Children.Add(_MovieRepeater);

        var _location = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            HorizontalOptions = LayoutOptions.Start,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_Regular14Style")
        };
        _location.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.OnlineFeeDiscountDescription"));
        _VerticalStackLayout.Children.Add(_location);

        var _horizontalLine2 = new SeparatorLine
        {
            Margin = new Thickness(0d, 20d, 0d, 0d)
        };
        _VerticalStackLayout.Children.Add(_horizontalLine2);

        var _premiumUpgradesGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            ColumnSpacing = 0d,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 0d
        };
        _premiumUpgradesGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ConfirmationViewModel.ShowPremiumUpcharges"));

        var _premiumUpgradesLabel = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_DescriptionHeader16Style"),
            Text = "Premium Upgrades"
        };
        Grid.SetRow(_premiumUpgradesLabel, 0);
        Grid.SetColumn(_premiumUpgradesLabel, 0);
        _premiumUpgradesGrid.Children.Add(_premiumUpgradesLabel);

        var _premiumUpgradeAmount = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_Regular14Style")
        };
        Grid.SetRow(_premiumUpgradeAmount, 0);
        Grid.SetColumn(_premiumUpgradeAmount, 1);
        _premiumUpgradeAmount.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.PremiumUpchargeString"));
        _premiumUpgradesGrid.Children.Add(_premiumUpgradeAmount);

        var _premiumUpgradesDescription = new Label
        {
            Margin = new Thickness(0d, 6d, 0d, 0d),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_DescriptionTextStyle"),
            Text = "Upcharges apply for XD, 3D, and other premium formats."
        };
        Grid.SetRow(_premiumUpgradesDescription, 1);
        Grid.SetColumn(_premiumUpgradesDescription, 0);
        Grid.SetColumnSpan(_premiumUpgradesDescription, 2);
        _premiumUpgradesGrid.Children.Add(_premiumUpgradesDescription);

        var _premiumUpgradesHorizontalLine = new SeparatorLine
        {
            Margin = new Thickness(0d, 20d, 0d, 0d)
        };
        Grid.SetRow(_premiumUpgradesHorizontalLine, 2);
        Grid.SetColumn(_premiumUpgradesHorizontalLine, 0);
        Grid.SetColumnSpan(_premiumUpgradesHorizontalLine, 2);
        _premiumUpgradesGrid.Children.Add(_premiumUpgradesHorizontalLine);
        _VerticalStackLayout.Children.Add(_premiumUpgradesGrid);

        var _concessionsRepeater = new VerticalStackLayout
        {
            Spacing = 0d
        };
        _concessionsRepeater.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ConfirmationViewModel.TicketConfirmation.Coupons"));
        BindableLayout.SetItemTemplate(_concessionsRepeater, new DataTemplate(() =>
        {
            var concessionItemLayout = new VerticalStackLayout();
            var concessionItemGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                }
            };

            var _concessionItemLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_Emphasized14Style")
            };
            _concessionItemLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            Grid.SetRow(_concessionItemLabel, 0);
            Grid.SetColumn(_concessionItemLabel, 0);
            concessionItemGrid.Children.Add(_concessionItemLabel);

            var _concessionItemPrice = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_Emphasized14Style")
            };
            _concessionItemPrice.SetBinding(Label.TextProperty, new Binding("FullPriceString"));
            Grid.SetRow(_concessionItemPrice, 0);
            Grid.SetColumn(_concessionItemPrice, 1);
            concessionItemGrid.Children.Add(_concessionItemPrice);

            var _concessionItemsSeparator = new SeparatorLine
            {
                Margin = new Thickness(0d, 20d, 0d, 0d)
            };
            Grid.SetRow(_concessionItemsSeparator, 1);
            Grid.SetColumn(_concessionItemsSeparator, 0);
            Grid.SetColumnSpan(_concessionItemsSeparator, 2);
            concessionItemGrid.Children.Add(_concessionItemsSeparator);

            concessionItemLayout.Children.Add(concessionItemGrid);
            return concessionItemLayout;
        }));
        _VerticalStackLayout.Children.Add(_concessionsRepeater);

        var _concessionsSection = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            ColumnSpacing = 0d,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 0d
        };
        _concessionsSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("ConfirmationViewModel.ShowConcessionsDeliveryFee"));

        var _concessionFeeMessage = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            FontSize = 16d,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_DescriptionHeader16Style")
        };
        Grid.SetRow(_concessionFeeMessage, 0);
        Grid.SetColumn(_concessionFeeMessage, 0);
        _concessionFeeMessage.SetBinding(Label.TextProperty, new Binding("ConcessionFeeMessage"));
        _concessionsSection.Children.Add(_concessionFeeMessage);

        var _concessionsDeliveryFee = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_Regular14Style")
        };
        Grid.SetRow(_concessionsDeliveryFee, 0);
        Grid.SetColumn(_concessionsDeliveryFee, 1);
        _concessionsDeliveryFee.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.ConcessionsDeliveryFeeString"));
        _concessionsSection.Children.Add(_concessionsDeliveryFee);

        var _concessionsSectionSeparator = new SeparatorLine
        {
            Margin = new Thickness(0d, 20d, 0d, 0d)
        };
        Grid.SetRow(_concessionsSectionSeparator, 1);
        Grid.SetColumn(_concessionsSectionSeparator, 0);
        Grid.SetColumnSpan(_concessionsSectionSeparator, 2);
        _concessionsSection.Children.Add(_concessionsSectionSeparator);
        _VerticalStackLayout.Children.Add(_concessionsSection);

        var _totalGrid = new Grid
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            ColumnSpacing = 0d,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 20d
        };

        var _taxLabel = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_DescriptionHeader16Style"),
            Text = "Tax"
        };
        Grid.SetRow(_taxLabel, 0);
        Grid.SetColumn(_taxLabel, 0);
        _totalGrid.Children.Add(_taxLabel);

        var _tax = new Label
        {
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_Regular14Style")
        };
        Grid.SetRow(_tax, 0);
        Grid.SetColumn(_tax, 1);
        _tax.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.TicketConfirmation.Tax",
            converter: (IValueConverter)FindStaticResource("CurrencyConverter")));
        _totalGrid.Children.Add(_tax);

        var _purchaseLine = new SeparatorLine
        {
            Margin = new Thickness(0d, 0d, 0d, 0d)
        };
        Grid.SetRow(_purchaseLine, 1);
        Grid.SetColumn(_purchaseLine, 0);
        Grid.SetColumnSpan(_purchaseLine, 2);
        _totalGrid.Children.Add(_purchaseLine);

        var _purchaseLabel = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_HeaderStyle"),
            Text = "Purchase Total"
        };
        Grid.SetRow(_purchaseLabel, 2);
        Grid.SetColumn(_purchaseLabel, 0);
        _totalGrid.Children.Add(_purchaseLabel);

        var _purchase = new Label
        {
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_HeaderStyle")
        };
        Grid.SetRow(_purchase, 2);
        Grid.SetColumn(_purchase, 1);
        _purchase.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.TicketConfirmation.Amount",
            converter: (IValueConverter)FindStaticResource("CurrencyConverter")));
        _totalGrid.Children.Add(_purchase);
        _VerticalStackLayout.Children.Add(_totalGrid);

        var _PurchaseHorizontalLine = new SeparatorLine
        {
            Margin = new Thickness(0d, 20d, 0d, 0d)
        };
        _VerticalStackLayout.Children.Add(_PurchaseHorizontalLine);

        var _SubscriptionSavingsRepeater = new VerticalStackLayout();
        _SubscriptionSavingsRepeater.SetBinding(VisualElement.IsVisibleProperty, new Binding("ConfirmationViewModel.ShowSubscriptionSavings"));

        var _SubscriptionSavingsHeader = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_HeaderEmphasizedStyle")
        };
        _SubscriptionSavingsHeader.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.SubscriptionSavingsHeaderTitle"));
        _SubscriptionSavingsRepeater.Children.Add(_SubscriptionSavingsHeader);

        var _SubscriptionSavingsItemsRepeater = new VerticalStackLayout
        {
            Margin = new Thickness(0d, 10d, 0d, 0d),
            Spacing = 10d
        };
        nameScope.RegisterName("SubscriptionSavingsItemsRepeater", _SubscriptionSavingsItemsRepeater);
        if (_SubscriptionSavingsItemsRepeater.StyleId == null)
            _SubscriptionSavingsItemsRepeater.StyleId = "SubscriptionSavingsItemsRepeater";
        SubscriptionSavingsItemsRepeater = _SubscriptionSavingsItemsRepeater;
        _SubscriptionSavingsItemsRepeater.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ConfirmationViewModel.TicketConfirmation.SubscriptionsSavings"));
        BindableLayout.SetItemTemplate(_SubscriptionSavingsItemsRepeater, new DataTemplate(() =>
        {
            // Each item is a SubscriptionsSaving: its title and amount.
            var savingLayout = new VerticalStackLayout();

            var _subscriptionSavingMessageRichText = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_RewardDescTextStyle")
            };
            _subscriptionSavingMessageRichText.SetBinding(Label.TextProperty, new Binding("Title", stringFormat: "Redeemed using {0}"));
            savingLayout.Children.Add(_subscriptionSavingMessageRichText);

            var _subscriptionSavingPlanNameRichText = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_RewardDescTextStyle")
            };
            _subscriptionSavingPlanNameRichText.SetBinding(Label.TextProperty, new Binding("Amount",
                converter: (IValueConverter)FindStaticResource("CurrencyConverter")));
            savingLayout.Children.Add(_subscriptionSavingPlanNameRichText);

            return savingLayout;
        }));
        _SubscriptionSavingsRepeater.Children.Add(_SubscriptionSavingsItemsRepeater);

        var _subscriptionSavingsLine = new SeparatorLine
        {
            Margin = new Thickness(0d, 20d, 0d, 0d)
        };
        _SubscriptionSavingsRepeater.Children.Add(_subscriptionSavingsLine);
        _VerticalStackLayout.Children.Add(_SubscriptionSavingsRepeater);

        var _discountDaySavingsRepeater = new VerticalStackLayout
        {
            Margin = new Thickness(0d, 20d, 0d, 0d)
        };
        _discountDaySavingsRepeater.SetBinding(VisualElement.IsVisibleProperty, new Binding("ConfirmationViewModel.ShowDiscountDaySavings"));

        var _discountDaySection = new Grid
        {
            ColumnSpacing = 0d,
            RowSpacing = 0d,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };

        var _discountDayHeaderTitle = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_Emphasized14Style")
        };
        Grid.SetRow(_discountDayHeaderTitle, 0);
        Grid.SetColumn(_discountDayHeaderTitle, 0);
        _discountDayHeaderTitle.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.DiscountDaySavingsTitle"));
        _discountDaySection.Children.Add(_discountDayHeaderTitle);

        var _discountDaySavingsAmount = new Label
        {
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_Emphasized14Style")
        };
        Grid.SetRow(_discountDaySavingsAmount, 0);
        Grid.SetColumn(_discountDaySavingsAmount, 1);
        _discountDaySavingsAmount.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.TicketConfirmation.DiscountDaySavingsAmount",
            converter: (IValueConverter)FindStaticResource("CurrencyConverter"),
            converterParameter: "P"));
        _discountDaySection.Children.Add(_discountDaySavingsAmount);
        _discountDaySavingsRepeater.Children.Add(_discountDaySection);

        var _discountDaySeparatorLine = new SeparatorLine
        {
            Margin = new Thickness(0d, 20d, 0d, 0d)
        };
        _discountDaySavingsRepeater.Children.Add(_discountDaySeparatorLine);
        _VerticalStackLayout.Children.Add(_discountDaySavingsRepeater);

        var _lblPaymentsHeader = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_HeaderStyle"),
            Text = "Payments"
        };
        _VerticalStackLayout.Children.Add(_lblPaymentsHeader);

        var _footerConfirmationDate = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("tl_RewardDescTextStyle"),
            VerticalTextAlignment = TextAlignment.Start
        };
        _footerConfirmationDate.SetBinding(Label.TextProperty, new Binding("PurchaseFooterDateString"));
        _VerticalStackLayout.Children.Add(_footerConfirmationDate);

        var _PaymentRepeater = new VerticalStackLayout
        {
            Margin = new Thickness(0d, 10d, 0d, 20d),
            Spacing = 10d
        };
        _PaymentRepeater.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ConfirmationViewModel.TicketConfirmation.Payments"));
        BindableLayout.SetItemTemplate(_PaymentRepeater, new DataTemplate(LoadPaymentTemplate));
        _VerticalStackLayout.Children.Add(_PaymentRepeater);

        var _footerGrid = new Grid
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            ColumnSpacing = 0d,
            RowSpacing = 0d,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };

        var _totalHeaderLabel = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("smallBoldTextStyle"),
            Text = "Total"
        };
        Grid.SetColumn(_totalHeaderLabel, 0);
        _footerGrid.Children.Add(_totalHeaderLabel);

        var _total = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindStaticResource("smallBoldTextStyle")
        };
        Grid.SetColumn(_total, 1);
        _total.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.PurchaseAmountString"));
        _footerGrid.Children.Add(_total);
        _VerticalStackLayout.Children.Add(_footerGrid);

        _Border.Content = _VerticalStackLayout;
        Content = _Border;
    }

    /// <summary>
    /// Looks in this view's resources first, then the application's; a key found in neither throws.
    /// </summary>
    private object FindStaticResource(string key) =>
        Resources.TryGetValue(key, out var value) ? value : Application.Current!.Resources[key];
}

/*
 * Builds a shadowed refund summary card in code, whose date header and showtime, coupon, fee, tax,
 * total and payment rows bind to the binding context.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;



using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

public partial class TicketConfirmationRefundView : global::Lanrovo.Mobile.Views.TalvabexContentView
{
    /// <summary>
    /// Resource checks this view's resources, then the application's, and returns null when neither
    /// has the key.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private void InitializeComponent()
    {
        object Resource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) ? value : null;
        }

        this.SetAppTheme(BackgroundColorProperty, Resource("backgroundColor_1"), Resource("backgroundColor_2"));

        var border = new Border
        {
            Shadow = new Shadow
            {
                Brush = Brush.Black,
                Offset = new Point(6, 6),
                Radius = 6f,
                Opacity = 0.3f
            }
        };

        var mainLayout = new VerticalStackLayout
        {
            Spacing = 0,
            Margin = new Thickness(20)
        };

        // Refund date header
        var headerLabel = new Label
        {
            Margin = new Thickness(0, 15, 0, 15),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("sectionHeaderStyle") as Style,
            VerticalTextAlignment = TextAlignment.Start
        };
        headerLabel.SetBinding(Label.TextProperty, "RefundHeaderDateString");
        mainLayout.Children.Add(headerLabel);

        // Refunded showtimes
        MovieRepeater = new VerticalStackLayout();
        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("MovieRepeater", MovieRepeater);
        if (MovieRepeater.StyleId == null)
            MovieRepeater.StyleId = "MovieRepeater";
        MovieRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "ConfirmationViewModel.Showtimes");
        MovieRepeater.Spacing = 0;
        BindableLayout.SetItemTemplate(MovieRepeater, new DataTemplate(new MovieTemplate { root = this }.LoadDataTemplate));
        mainLayout.Children.Add(MovieRepeater);

        var movieSeparator = new BoxView
        {
            Margin = new Thickness(0, 30, 0, 0)
        };
        movieSeparator.SetAppTheme(BoxView.ColorProperty, Resource("separatorColor_1"), Resource("separatorColor_2"));
        movieSeparator.HeightRequest = 1;
        movieSeparator.HorizontalOptions = LayoutOptions.Fill;
        movieSeparator.VerticalOptions = LayoutOptions.Start;
        mainLayout.Children.Add(movieSeparator);

        // Refunded coupons
        var couponRepeater = new VerticalStackLayout();
        couponRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "ConfirmationViewModel.TicketConfirmation.Coupons");
        couponRepeater.Spacing = 0;
        BindableLayout.SetItemTemplate(couponRepeater, new DataTemplate(new CouponRowTemplate(this).LoadDataTemplate));
        mainLayout.Children.Add(couponRepeater);

        // Premium upcharges
        var premiumGrid = new Grid
        {
            ColumnSpacing = 0
        };
        premiumGrid.SetBinding(IsVisibleProperty, "ConfirmationViewModel.ShowPremiumUpcharges");
        premiumGrid.RowSpacing = 0;
        premiumGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        premiumGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        premiumGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        premiumGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        premiumGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

        var premiumTitle = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_DescriptionHeader16Style") as Style,
            Text = "Premium Upgrades"
        };
        premiumGrid.Add(premiumTitle, 0, 0);

        var premiumAmount = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_Regular14Style") as Style
        };
        premiumAmount.SetBinding(Label.TextProperty, "ConfirmationViewModel.PremiumUpchargeString");
        premiumGrid.Add(premiumAmount, 1, 0);

        var premiumDescription = new Label
        {
            Margin = new Thickness(0, 6, 0, 0),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_DescriptionTextStyle") as Style,
            Text = "Upcharges apply for XD, 3D, and other premium formats."
        };
        premiumGrid.Add(premiumDescription, 0, 1);
        Grid.SetColumnSpan(premiumDescription, 2);

        var premiumSeparator = new BoxView
        {
            Margin = new Thickness(0, 20, 0, 0)
        };
        premiumSeparator.SetAppTheme(BoxView.ColorProperty, Resource("separatorColor_1"), Resource("separatorColor_2"));
        premiumSeparator.HeightRequest = 1;
        premiumSeparator.HorizontalOptions = LayoutOptions.Fill;
        premiumSeparator.VerticalOptions = LayoutOptions.Start;
        premiumGrid.Add(premiumSeparator, 0, 2);
        Grid.SetColumnSpan(premiumSeparator, 2);
        mainLayout.Children.Add(premiumGrid);

        // Online ticket fees
        var feeGrid = new Grid
        {
            ColumnSpacing = 0
        };
        feeGrid.SetBinding(IsVisibleProperty, "ConfirmationViewModel.ShowOnlineFeeSubTotal");
        feeGrid.RowSpacing = 0;
        feeGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        feeGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        feeGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        feeGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        feeGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

        var feeTitle = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_DescriptionHeader16Style") as Style,
            Text = "Online Ticket Fees"
        };
        feeGrid.Add(feeTitle, 0, 0);

        var feeAmount = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_Regular14Style") as Style
        };
        feeAmount.SetBinding(Label.TextProperty, "ConfirmationViewModel.OnlineFeeSubTotalString");
        feeGrid.Add(feeAmount, 1, 0);

        var feeDescription = new Label
        {
            Margin = new Thickness(0, 6, 0, 0),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_DescriptionTextStyle") as Style
        };
        feeDescription.SetBinding(Label.TextProperty, "ConfirmationViewModel.OnlineFeeSubTotalDescription");
        feeGrid.Add(feeDescription, 0, 1);
        Grid.SetColumnSpan(feeDescription, 2);

        var feeSeparator = new BoxView
        {
            Margin = new Thickness(0, 20, 0, 0)
        };
        feeSeparator.SetAppTheme(BoxView.ColorProperty, Resource("separatorColor_1"), Resource("separatorColor_2"));
        feeSeparator.HeightRequest = 1;
        feeSeparator.HorizontalOptions = LayoutOptions.Fill;
        feeSeparator.VerticalOptions = LayoutOptions.Start;
        feeGrid.Add(feeSeparator, 0, 2);
        Grid.SetColumnSpan(feeSeparator, 2);
        mainLayout.Children.Add(feeGrid);

        // Tax and refund total
        var totalGrid = new Grid
        {
            ColumnSpacing = 0,
            RowSpacing = 0
        };
        totalGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        totalGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        totalGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        totalGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        totalGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        totalGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

        var taxTitle = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_DescriptionHeader16Style") as Style,
            Text = "Tax"
        };
        totalGrid.Add(taxTitle, 0, 0);

        var taxAmount = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_Regular14Style") as Style
        };
        taxAmount.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.TicketConfirmation.Tax", converter: Resource("CurrencyConverter") as IValueConverter));
        totalGrid.Add(taxAmount, 1, 0);

        var taxSeparator = new BoxView
        {
            Margin = new Thickness(0, 20, 0, 0)
        };
        taxSeparator.SetAppTheme(BoxView.ColorProperty, Resource("separatorColor_1"), Resource("separatorColor_2"));
        taxSeparator.HeightRequest = 1;
        totalGrid.Add(taxSeparator, 0, 1);
        Grid.SetColumnSpan(taxSeparator, 2);

        var totalTitle = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_HeaderStyle") as Style,
            Text = "Refund Total"
        };
        totalGrid.Add(totalTitle, 0, 2);

        var totalAmount = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_HeaderStyle") as Style
        };
        totalAmount.SetBinding(Label.TextProperty, new Binding("ConfirmationViewModel.TicketConfirmation.Amount", converter: Resource("CurrencyConverter") as IValueConverter));
        totalGrid.Add(totalAmount, 1, 2);

        var totalSeparator = new BoxView
        {
            Margin = new Thickness(0, 20, 0, 0)
        };
        totalSeparator.SetAppTheme(BoxView.ColorProperty, Resource("separatorColor_1"), Resource("separatorColor_2"));
        totalSeparator.HeightRequest = 1;
        totalGrid.Add(totalSeparator, 0, 3);
        Grid.SetColumnSpan(totalSeparator, 2);
        mainLayout.Children.Add(totalGrid);

        // Payments
        var paymentsTitle = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = Resource("tl_DescriptionHeader16Style") as Style,
            Text = "Payments"
        };
        mainLayout.Children.Add(paymentsTitle);

        var paymentRepeater = new VerticalStackLayout
        {
            Margin = new Thickness(0, 10, 0, 20)
        };
        paymentRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "ConfirmationViewModel.TicketConfirmation.Payments");
        paymentRepeater.Spacing = 20;
        BindableLayout.SetItemTemplate(paymentRepeater, new DataTemplate(new PaymentTemplate { root = this }.LoadDataTemplate));
        mainLayout.Children.Add(paymentRepeater);

        border.Content = mainLayout;
        Content = border;
    }
}

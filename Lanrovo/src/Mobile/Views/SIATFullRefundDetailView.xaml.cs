/*
 * Defines a content view that loads its compiled XAML layout and can build, in code, a data
 * template for coupon rows. Each row binds to its item's title, promo code and amount. Styles and
 * converters for those bindings are found by a lookup that checks the view's own resources before
 * the application's.
 */
namespace Lanrovo.Mobile.Views;
/// <summary>
/// SIATFullRefundDetailView
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SIATFullRefundDetailView : TalvabexContentView
{
    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="SIATFullRefundDetailView"/> class.
    /// </summary>
    public SIATFullRefundDetailView()
    {
        // Loads the XAML, which fills this view's Resources before the resource lookup can find
        // any view-level keys.
        this.InitializeComponent();
    }
    #endregion

    #region Templates
    /// <summary>
    /// Creates the template for a coupon row: title, optional promo code and amount.
    /// </summary>
    private DataTemplate CreateCouponTemplate()
    {
        // The factory runs once for each row created, so every row gets its own grid, labels and
        // bindings.
        return new DataTemplate(() =>
        {
            // Two columns: the star column holds the title and promo code, and the auto column
            // fits the amount to its text.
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
                Style = this.LookupResource("tl_HeaderEmphasizedStyle") as Style
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            grid.Add(titleLabel, 0, 0);

            var promoCodeLabel = new Label
            {
                FontSize = 11,
                Style = this.LookupResource("tl_Emphasized14Style") as Style,
                VerticalTextAlignment = TextAlignment.Center
            };
            promoCodeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PromoCode", converter: this.LookupResource("HasTextConverter") as IValueConverter));
            // The format wraps the code in parentheses, so a value of "SAVE10" shows as
            // "(SAVE10)".
            promoCodeLabel.SetBinding(Label.TextProperty, new Binding("PromoCode", stringFormat: "({0})"));
            grid.Add(promoCodeLabel, 0, 1);

            var amountLabel = new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = this.LookupResource("tl_Emphasized14Style") as Style
            };
            // Sits in row 0 beside the title, with the same top margin so the two line up.
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: this.LookupResource("CurrencyConverter") as IValueConverter, converterParameter: "P"));
            grid.Add(amountLabel, 1, 0);

            return grid;
        });
    }

    /// <summary>
    /// Looks a resource up in this view first, then in the application.
    /// </summary>
    private object LookupResource(string key)
    {
        // A key defined both here and in the application resolves to this view's value.
        if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // A null result makes the callers' `as` casts yield null styles or converters.
        return null;
    }
    #endregion
}

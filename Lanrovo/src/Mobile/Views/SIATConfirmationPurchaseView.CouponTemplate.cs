/*
 * The view's constructor loads its XAML layout, and a nested template class builds in code the
 * grid shown as one coupon row. LoadDataTemplate creates a two-column grid: a wrapping title and a
 * right-aligned amount share the top row, with the promo code beneath the title, and each label is
 * bound by property name to the row's data context. Styles and converters come from FindResource,
 * which searches the owner's ancestors before the application resources.
 */
namespace Lanrovo.Mobile.Views
{
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;

    /// <summary>
    /// Code Behind for <see cref="SIATConfirmationPurchaseView"/>.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SIATConfirmationPurchaseView : TalvabexContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SIATConfirmationPurchaseView"/> class.
        /// </summary>
        public SIATConfirmationPurchaseView()
        {
            // Loads the compiled XAML markup; without this call the view has no content.
            InitializeComponent();
        }

        /// <summary>
        /// Builds the row shown for each applied coupon.
        /// </summary>
        private sealed class CouponTemplate
        {
            /// <summary>
            /// Starting point for resource lookup, so the styles a row gets depend on where the
            /// owner sits in the element tree when LoadDataTemplate runs.
            /// </summary>
            private readonly Element owner;

            public CouponTemplate(Element owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Each call builds new controls, so rows never share label instances.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d,
                    IsVisible = true,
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
                    Style = (Style)FindResource("tl_HeaderEmphasizedStyle"),
                };
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 0);
                // The path resolves against whatever data context the grid receives; if that
                // object has no Title, the label stays empty.
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                grid.Children.Add(titleLabel);

                var promoCodeLabel = new Label
                {
                    FontSize = 11d,
                    Style = (Style)FindResource("tl_Emphasized14Style"),
                    VerticalTextAlignment = TextAlignment.Center,
                };
                Grid.SetRow(promoCodeLabel, 1);
                Grid.SetColumn(promoCodeLabel, 0);
                // Visibility follows PromoCode through the converter looked up as
                // HasTextConverter.
                promoCodeLabel.SetBinding(
                    VisualElement.IsVisibleProperty,
                    new Binding("PromoCode", converter: (IValueConverter)FindResource("HasTextConverter")));
                // The format wraps the value, so a PromoCode of SAVE10 shows as (SAVE10).
                promoCodeLabel.SetBinding(Label.TextProperty, new Binding("PromoCode", stringFormat: "({0})"));
                grid.Children.Add(promoCodeLabel);

                var amountLabel = new Label
                {
                    Margin = new Thickness(0d, 20d, 0d, 0d),
                    HorizontalOptions = LayoutOptions.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = (Style)FindResource("tl_Emphasized14Style"),
                };
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 1);
                amountLabel.SetBinding(
                    Label.TextProperty,
                    new Binding("Amount", converter: (IValueConverter)FindResource("CurrencyConverter"), converterParameter: "P"));
                grid.Children.Add(amountLabel);

                return grid;
            }

            private object FindResource(string key)
            {
                // The nearest ancestor defining the key wins, so a page-level entry overrides an
                // application-level one; ancestors that are not VisualElements are skipped.
                for (Element element = owner; element != null; element = element.Parent)
                {
                    if (element is VisualElement visualElement
                        && visualElement.Resources != null
                        && visualElement.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }

                if (Application.Current?.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // A key found nowhere yields null, which reaches the callers' casts unchanged.
                return null;
            }
        }
    }
}

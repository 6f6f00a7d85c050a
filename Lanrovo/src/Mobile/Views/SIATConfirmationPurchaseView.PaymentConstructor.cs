/*
 * Builds the payment summary row for a purchase confirmation view: a two-column grid with the
 * payment type and card number on the left and the amount on the right. Every style and converter
 * is looked up by key through FindResource, so the view's own resources take precedence over
 * application-wide ones. The payment-taking constructor also records a rating action and keeps the
 * payment in a field.
 */
using Lanrovo.Mobile.Constants;
using Lanrovo.Mobile.Resources;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Plugin.AppRating;

namespace Lanrovo.Mobile.Views;

public partial class SIATConfirmationPurchaseView : TalvabexContentView
{
    private Payment _payment;

    public SIATConfirmationPurchaseView()
    {
        InitializeComponent();
    }

    public SIATConfirmationPurchaseView(Payment payment)
    {
        InitializeComponent();
        // Only this constructor reports the action; the parameterless one just builds the UI.
        RatingsActions.WhereClicked(ActionType.BUY_FOOD_TICKETS);
        _payment = payment;
    }

    object FindResource(string key)
    {
        // The local dictionary wins. A key missing from both makes the application dictionary's
        // indexer throw, and a resource of the wrong type fails at the casts below.
        return Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
    }

    object LoadDataTemplate()
    {
        var paymentTypeLabel = new Label
        {
            Margin = new Thickness(0, 0, 10, 0),
            Style = (Style)FindResource("tl_RewardDescTextStyle")
        };
        paymentTypeLabel.SetBinding(Label.TextProperty, new Binding("PaymentType"));

        var cardNumberLabel = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindResource("tl_RewardDescTextStyle")
        };
        // The converter receives only the CardNumber value and formats it for display.
        cardNumberLabel.SetBinding(Label.TextProperty, new Binding("CardNumber", converter: (IValueConverter)FindResource("paymentCardNumberConverter")));

        var paymentLabel = new Label
        {
            StyleId = "PaymentLabel",
            HorizontalTextAlignment = TextAlignment.End,
            Style = (Style)FindResource("tl_RewardDescTextStyle")
        };
        Grid.SetColumn(paymentLabel, 1);
        // Path "." passes the whole bound object rather than one property, so the converter can
        // derive the amount from the full payment item.
        paymentLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("paymentToAmountConverter")));
        // The fixed width sizes the Auto column to 75, so amounts line up across rows while the
        // star column takes the remaining width.
        paymentLabel.WidthRequest = 75;

        return new Grid
        {
            ColumnSpacing = 0,
            RowSpacing = 0,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Auto }
            },
            Children =
            {
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        paymentTypeLabel,
                        cardNumberLabel
                    }
                },
                paymentLabel
            }
        };
    }

}

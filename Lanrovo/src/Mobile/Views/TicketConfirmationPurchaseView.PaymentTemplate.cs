/*
 * Builds, in code, a two-column row that shows one payment, with its type and converted card
 * number on the left and a converted amount in a fixed-width, end-aligned label on the right.
 * Styles and converters come from resources, looked up first on this view and then on the
 * application.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.Controls.Internals;

public partial class TicketConfirmationPurchaseView : TalvabexContentView
{
    public TicketConfirmationPurchaseView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each call returns a new grid, so every row gets its own controls, and its bindings resolve
    /// against whatever binding context that row receives.
    /// </summary>
    private View LoadPaymentTemplate()
    {
        var grid = new Grid
        {
            ColumnSpacing = 0,
            RowSpacing = 0,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Auto },
            },
        };
        // A scope per grid means the name registered below is unique within its row, even when
        // several rows are built.
        var nameScope = new NameScope();
        NameScope.SetNameScope(grid, nameScope);

        var paymentTypeLabel = new Label
        {
            Margin = new Thickness(0, 0, 10, 0),
            Style = (Style)GetResource("tl_RewardDescTextStyle"),
        };
        paymentTypeLabel.SetBinding(Label.TextProperty, nameof(Payment.PaymentType));

        var cardNumberLabel = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)GetResource("tl_RewardDescTextStyle"),
        };
        cardNumberLabel.SetBinding(
            Label.TextProperty,
            new Binding(nameof(Payment.CardNumber), converter: (IValueConverter)GetResource("paymentCardNumberConverter")));

        var paymentInfo = new HorizontalStackLayout();
        paymentInfo.Children.Add(paymentTypeLabel);
        paymentInfo.Children.Add(cardNumberLabel);
        grid.Add(paymentInfo, 0);

        var paymentLabel = new Label
        {
            StyleId = "PaymentLabel",
            HorizontalTextAlignment = TextAlignment.End,
            Style = (Style)GetResource("tl_RewardDescTextStyle"),
            WidthRequest = 75,
        };
        // Binding.SelfPath passes the whole binding context to the converter instead of a single
        // property.
        paymentLabel.SetBinding(
            Label.TextProperty,
            new Binding(Binding.SelfPath, converter: (IValueConverter)GetResource("paymentToAmountConverter")));
        ((INameScope)nameScope).RegisterName("PaymentLabel", paymentLabel);
        grid.Add(paymentLabel, 1);

        return grid;
    }

    /// <summary>
    /// Returns null when neither dictionary has the key, so the caller's cast yields a null style
    /// or converter.
    /// </summary>
    private object GetResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }
}

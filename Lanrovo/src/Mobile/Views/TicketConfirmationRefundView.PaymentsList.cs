/*
 * Shows a refund confirmation with a templated list of payments and a label for the refund method.
 * The constructor binds the view model, loads the XAML, then attaches a code-built row template to
 * the list. Each row shows payment type and converted card number on the left and a right-aligned
 * converted amount on the right.
 */
using Lanrovo.Mobile.Helpers;

namespace Lanrovo.Mobile.Views;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TicketConfirmationRefundView : TalvabexContentView
{
    public TicketConfirmationRefundView(TicketConfirmationViewModel viewModel, Models models)
    {
        BindingContext = viewModel;
        InitializeComponent();
        // paymentsList exists only after InitializeComponent, so the template is assigned after
        // it; each read of LoadDataTemplate builds a new DataTemplate.
        paymentsList.ItemTemplate = LoadDataTemplate;
        // The refund method text is queued to the main thread, so it is set after the constructor
        // returns, not during it.
        Device.BeginInvokeOnMainThread(() =>
        {
            PaymentMethod.Text = models.ConfirmationPageRefund.RefundedMethodPayment;
        });
    }

    /// <summary>
    /// The factory runs for each list item, and the item becomes each row's binding context.
    /// </summary>
    DataTemplate LoadDataTemplate => new(() =>
    {
        Grid mainGrid = new()
        {
            ColumnSpacing = 0,
            RowSpacing = 0,
            ColumnDefinitions =
                {
                    new ColumnDefinition () { Width = GridLength.Star},
                    new ColumnDefinition () { Width = GridLength.Auto}
                }
        };

        // With no column set, the stack sits in column 0, the star column that takes the remaining
        // width.
        HorizontalStackLayout mainHorizontalStackLayout = new();
        {
            Label cardNumberName = new()
            {
                Style = (Style)Application.Current.Resources["tl_RewardDescTextStyle"],
                Margin = new Thickness(0, 0, 10, 0)
            };
            cardNumberName.SetBinding(Label.TextProperty, new Binding("PaymentType"));

            mainHorizontalStackLayout.Children.Add(cardNumberName);

            Label cardNumberValue = new()
            {
                Style = (Style)Application.Current.Resources["tl_RewardDescTextStyle"],
                LineBreakMode = LineBreakMode.WordWrap
            };
            cardNumberValue.SetBinding(Label.TextProperty,
                new Binding("CardNumber",
                converter: (IValueConverter)Application.Current.Resources["paymentCardNumberConverter"]));

            mainHorizontalStackLayout.Children.Add(cardNumberValue);
        }

        mainGrid.Children.Add(mainHorizontalStackLayout);

        Label paymentLabel = new()
        {
            StyleId = "PaymentLabel",
            HorizontalTextAlignment = TextAlignment.End,
            Style = (Style)Application.Current.Resources["tl_RewardDescTextStyle"],
            WidthRequest = 75
        };
        // Column 1 is auto-sized, so the 75-unit WidthRequest fixes the amount column's width.
        Grid.SetColumn(paymentLabel, 1);
        // The "." path hands the whole payment item to the converter, not a single property.
        paymentLabel.SetBinding(Label.TextProperty,
            new Binding(".",
            converter: (IValueConverter)Application.Current.Resources["paymentToAmountConverter"]));

        mainGrid.Children.Add(paymentLabel);

        return mainGrid;
    });
}

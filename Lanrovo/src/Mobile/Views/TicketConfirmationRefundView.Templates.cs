namespace Lanrovo.Mobile.Views;

/// <summary>
/// The constructor, the named showtime list and the row templates that the code-built layout of
/// TicketConfirmationRefundView.xaml.cs uses.
/// </summary>
public partial class TicketConfirmationRefundView
{
    private VerticalStackLayout MovieRepeater;

    public TicketConfirmationRefundView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A refunded showtime (ConfirmationShowtimeViewModel): movie, time and the tickets.
    /// </summary>
    private sealed class MovieTemplate
    {
        internal TicketConfirmationRefundView root;

        internal object LoadDataTemplate()
        {
            var title = new Label { Margin = new Thickness(0, 20, 0, 0) };
            title.SetBinding(Label.TextProperty, "Showtime.Title");
            var time = new Label();
            time.SetBinding(Label.TextProperty, "ShowtimeString");
            var tickets = new VerticalStackLayout();
            tickets.SetBinding(BindableLayout.ItemsSourceProperty, "Tickets");
            BindableLayout.SetItemTemplate(tickets, new DataTemplate(() =>
            {
                var ticket = new Label();
                ticket.SetBinding(Label.TextProperty, "TicketCaption");
                return ticket;
            }));
            return new VerticalStackLayout { Children = { title, time, tickets } };
        }
    }

    /// <summary>
    /// A payment of the order: its type and card, and the amount.
    /// </summary>
    private sealed class PaymentTemplate
    {
        internal TicketConfirmationRefundView root;

        internal object LoadDataTemplate()
        {
            var type = new Label();
            type.SetBinding(Label.TextProperty, "PaymentType");
            var card = new Label { Margin = new Thickness(10, 0, 0, 0) };
            card.SetBinding(Label.TextProperty, "CardNumber");
            var amount = new Label { HorizontalTextAlignment = TextAlignment.End };
            amount.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:C}"));
            var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) } };
            grid.Add(new HorizontalStackLayout { Children = { type, card } }, 0);
            grid.Add(amount, 1);
            return grid;
        }
    }
}

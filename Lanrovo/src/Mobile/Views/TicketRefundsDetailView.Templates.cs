namespace Lanrovo.Mobile.Views;

public partial class TicketRefundsDetailView
{
    private sealed partial class RefundTemplates
    {
        internal sealed partial class PaymentRowTemplate
        {
            /// <summary>
            /// Elements whose resources are searched before the application's; none are set for
            /// the payment rows of a refund, so the application's styles apply.
            /// </summary>
            internal object[] parentValues;
        }
    }
}

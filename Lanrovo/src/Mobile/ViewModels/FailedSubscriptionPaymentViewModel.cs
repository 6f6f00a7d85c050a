/*
 * Exposes the current account's payment error description for a failed-subscription screen, read
 * once when constructed.
 */
namespace Lanrovo.Mobile.ViewModels
{
    public class FailedSubscriptionPaymentViewModel : SubscriptionsBaseViewModel
    {
        public string PaymentErrorDesc { get; }

        public FailedSubscriptionPaymentViewModel() : base()
        {
            PaymentErrorDesc = Account.Instance.CustomerAcctStatus.PaymentErrorDesc;
        }
    }
}

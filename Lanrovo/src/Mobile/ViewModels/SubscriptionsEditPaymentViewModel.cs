/*
 * Shows the edit-payment web view and, once editing completes, notifies listeners that payment
 * details changed and closes itself.
 */
using System.Threading.Tasks;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class SubscriptionsEditPaymentViewModel : SubscriptionsBaseViewModel, ICloseOnSignOut
    {
        public override string WebViewUrl => GetEditPaymentUrlWithCustomerQueryStringParms();

        public SubscriptionsEditPaymentViewModel()
        {
            Title = ProgramName + " Edit Payment";
        }

        [RelayCommand]
        private async Task EditPaymentMethodComplete()
        {
            // Sent before Close so the message goes out even if closing fails.
            WeakReferenceMessenger.Default.Send(new SubscriptionPaymentUpdatedMessage());
            await Close();
        }
    }
}

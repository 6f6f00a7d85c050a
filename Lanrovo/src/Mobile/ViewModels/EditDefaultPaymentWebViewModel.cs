/*
 * Shows the website's default-payment form in the app's web view; when the page reports
 * completion, it announces the payment change and closes.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The website's default-payment form; its completion address ends the edit.
/// </summary>
public partial class EditDefaultPaymentWebViewModel : TalvabexWebViewModel, ICloseOnSignOut
{
    public override string WebViewUrl => MobileApp.Instance.Settings.EditDefaultPaymentWebViewURL;

    public EditDefaultPaymentWebViewModel()
    {
        Title = "Default Payment Method";
    }

    [RelayCommand]
    async Task EditPaymentMethodComplete()
    {
        // The message goes out before Close, so listeners hear of the change while this screen is
        // still open.
        WeakReferenceMessenger.Default.Send(new PaymentMethodUpdatedMessage());
        await Close();
    }
}

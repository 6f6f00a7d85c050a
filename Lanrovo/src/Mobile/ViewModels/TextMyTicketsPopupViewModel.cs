/*
 * Collects a phone number in a popup and asks the customer API to text the tickets for one
 * confirmation to it. The email address and confirmation number are fixed when the popup is
 * constructed. SendTickets checks the entered number, strips it to digits and calls the client. On
 * success it closes the top popup and shows a toast. Start and completion each send an analytics
 * event, and a failure in tracking is logged rather than thrown. The other two commands open
 * settings-configured links in the external browser.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Validation;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Mopups.Services;
using System.Text.RegularExpressions;

namespace Lanrovo.Mobile.ViewModels;

public partial class TextMyTicketsPopupViewModel : TalvabexViewModel
{
    private readonly string _customerEmailAddress;
    private readonly long _confirmationNumber;
    private readonly ICustomerClient _customerClient;

    [ObservableProperty]
    private ValidatableObject<string> _phoneNumber = new ValidatableObject<string>();

    public TextMyTicketsPopupViewModel(string emailAddress, long confirmationNumber)
    {
        _customerEmailAddress = emailAddress;
        _confirmationNumber = confirmationNumber;
        // The client comes from the service locator, so the constructor takes only the email
        // address and confirmation number.
        _customerClient = ServiceHelper.GetService<ICustomerClient>();

        // The start event fires once per popup instance, at construction.
        TrackTextMyTicketStart();
    }

    public bool IsPhoneNumberValid
    {
        get
        {
            // Validity is recomputed on every read against the current PhoneNumber.Value, so it
            // follows each edit with nothing cached.
            var validationResponse = Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(new ValidationRequest
            {
                Type = ValidationType.PhoneNumber,
                Object = PhoneNumber.Value
            });

            return validationResponse.IsValid;
        }
    }

    [RelayCommand]
    public async Task SendTickets()
    {
        try
        {
            // IsBusy is set before the check, so the early return below still passes through
            // finally and resets it.
            IsBusy = true;
            // An invalid number returns silently, with no alert.
            if (!IsPhoneNumberValid)
            {
                return;
            }

            // Removes every non-digit character, e.g. "(555) 123-4567" becomes "5551234567", so
            // the API receives digits only.
            var phoneNumber = Regex.Replace(PhoneNumber.Value, @"[^\d]", "");

            var response = await _customerClient.SendTickets(_customerEmailAddress, _confirmationNumber, phoneNumber);
            // A false result shows the alert and skips the completion event, the popup dismissal
            // and the toast.
            if (response.Data == false)
            {
                ShowAlert("Error Sending SMS", "Unable to send tickets via SMS. Please try again.", "OK");
                return;
            }

            TrackTextMyTicketComplete();

            // Pops only when a popup is on the stack, which removes the topmost one before the
            // toast goes up.
            if (MopupService.Instance.PopupStack.Count > 0)
            {
                await MopupService.Instance.PopAsync();
            }

            // The toast is pushed after the pop so that it is not the popup being removed.
            var toast = new TopToastPopupPage("Text Message Sent", 2000);
            await MopupService.Instance.PushAsync(toast);
        }
        catch (Exception ex)
        {
            // Any exception from validation, the client or the popup calls ends here, is logged
            // and is shown as a generic alert.
            MobileApp.Instance.LogException(ex);

            ShowAlert("Error Sending SMS", "Unknown error sending SMS. Please try again.", "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    public async Task OpenPrivacyPolicy()
    {
        await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(MobileApp.Instance.Settings.PrivacyPolicyUrl, Microsoft.Maui.ApplicationModel.BrowserLaunchMode.External);
    }

    [RelayCommand]
    public async Task OpenSMSFAQ()
    {
        await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(MobileApp.Instance.Settings.FaqSmsUrl, Microsoft.Maui.ApplicationModel.BrowserLaunchMode.External);
    }

    /// <summary>
    /// Each tracking helper logs and swallows its own exceptions, so analytics failures cannot
    /// break construction or the send flow.
    /// </summary>
    private void TrackTextMyTicketStart()
    {
        try
        {
            Analytics.MeasureEvent(AnalyticsEventIds.TextTicketsStart);

            var tealData = new Dictionary<string, object>();
            TealiumService.TrackEvent("text_tickets_start", tealData);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    private void TrackTextMyTicketComplete()
    {
        try
        {
            Analytics.MeasureEvent(AnalyticsEventIds.TextTicketsComplete);

            var tealData = new Dictionary<string, object>();
            TealiumService.TrackEvent("text_tickets_complete", tealData);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
}

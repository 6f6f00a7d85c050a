/*
 * Shows fixed guest services text and two actions. One opens the app environment's base website in
 * the external browser; the other dials the customer service number from the settings. Either
 * failure is logged and turned into an alert that tells the user where to go instead.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Guest services contact: the website and the customer service phone line from the settings.
/// </summary>
public partial class ContactUsViewModel : TalvabexViewModel
{
    public string CorporateOfficeLabel => "Lanrovo Guest Services";
    public string CorporateOfficeInfo => "Questions about your tickets, rewards or a visit? Visit our website or give us a call.";
    public string WebsiteCaption => "Visit Our Website";

    /// <summary>
    /// The number as shown, e.g. 1-800-LANROVO; CallSupport dials the numeric form.
    /// </summary>
    public string PhoneNumber => MobileApp.Instance?.Settings?.CSPhoneNumberVanity;

    public ContactUsViewModel()
    {
        Title = "Contact Us";
        AutoTrackTealiumPageView = true;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        // Analytics may be null here, in which case nothing is measured.
        Analytics?.MeasureScreen(AnalyticsScreenNames.ContactLanrovo);
    }

    [RelayCommand]
    async Task ShowBrowser()
    {
        // Read before the try so the failure alert can show the address.
        var url = MobileApp.Instance.AppEnvironment?.BaseWebUrl;
        try
        {
            await Browser.Default.OpenAsync(url, BrowserLaunchMode.External);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            ShowAlert(Title, $"Unable to open a browser on this device. Please visit {url}.");
        }
    }

    [RelayCommand]
    void CallSupport()
    {
        var number = MobileApp.Instance.Settings.CSPhoneNumber;
        try
        {
            PhoneDialer.Default.Open(number);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            // The alert names both the shown form of the number and the number that was dialled.
            ShowAlert(Title, $"Calls can't be placed from this device. Please call {PhoneNumber} ({number}).");
        }
    }
}

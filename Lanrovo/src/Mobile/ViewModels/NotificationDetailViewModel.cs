using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Constants;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// One notification in full. The first button follows the notification's link (or its info link
/// when it has no other); the second, shown only when both links differ, opens the info link.
/// A notification without a link offers Close instead.
/// </summary>
public partial class NotificationDetailViewModel : TalvabexViewModel<NotificationDetailViewModel.Parameters>
{
    public class Parameters
    {
        public LanrovoRemoteNotification Notification { get; set; }
    }

    public LanrovoNotificationViewModel LanrovoNotificationViewModel { get; private set; }

    string _cta1Url;
    string _cta2Url;

    public string CTA_ButtonText1 { get; private set; }
    public string CTA_ButtonText2 => NotificationActionLabels.LearnMore;
    public bool HasValidCTA2 => !string.IsNullOrWhiteSpace(_cta2Url);

    public NotificationDetailViewModel()
    {
        Title = "Notification";
    }

    public override void Prepare(Parameters parameter)
    {
        var notification = parameter.Notification;
        LanrovoNotificationViewModel = new LanrovoNotificationViewModel(notification);

        var navigationUrl = Trimmed(notification.NavigationUrl);
        var infoUrl = Trimmed(notification.InfoUrl);
        _cta1Url = navigationUrl ?? infoUrl;
        _cta2Url = navigationUrl != null && infoUrl != null && navigationUrl != infoUrl ? infoUrl : null;

        CTA_ButtonText1 = _cta1Url == null ? "Close"
            : Trimmed(notification.CTA_Default_Text) ?? GetActionLabel(notification.Category);
    }

    static string Trimmed(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    /// <summary>
    /// The label of the first button the push showed for its category, as on the device's
    /// notification; Learn More when the category names none.
    /// </summary>
    static string GetActionLabel(string category) => category switch
    {
        PushActionNames.AddToWatchList or PushActionNames.AddToWatchListviewTrailer => NotificationActionLabels.AddToWatchList,
        PushActionNames.BookNow => NotificationActionLabels.BookNow,
        PushActionNames.GetTickets => NotificationActionLabels.GetTickets,
        PushActionNames.OrderNow3Pd or PushActionNames.OrderNowFb => NotificationActionLabels.OrderNow,
        PushActionNames.RedeemNow => NotificationActionLabels.RedeemNow,
        PushActionNames.ShopNow => NotificationActionLabels.ShopNow,
        PushActionNames.UpgradeNow => NotificationActionLabels.UpgradeNow,
        PushActionNames.ViewTrailer or PushActionNames.TicketsOnSale => NotificationActionLabels.ViewTrailer,
        _ => NotificationActionLabels.LearnMore,
    };

    [RelayCommand]
    async Task CTA1_Navigate()
    {
        if (_cta1Url == null)
        {
            await Close();
            return;
        }
        await Navigate(_cta1Url);
    }

    [RelayCommand]
    async Task CTA2_Navigate()
    {
        if (_cta2Url != null)
        {
            await Navigate(_cta2Url);
        }
    }
}

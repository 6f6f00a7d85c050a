using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// One row of the notifications list: the saved notification with its age and read state.
/// </summary>
public class LanrovoNotificationViewModel : TalvabexViewModel
{
    public LanrovoNotificationViewModel(LanrovoRemoteNotification notification)
    {
        LanrovoNotification = notification;
    }

    public LanrovoRemoteNotification LanrovoNotification { get; }

    public string MessageTitle => LanrovoNotification.Title;
    public string MessageText => LanrovoNotification.Message;
    public string AttachmentUrl => LanrovoNotification.AttachmentUrl;
    public bool HasAttachmentUrl => !string.IsNullOrWhiteSpace(AttachmentUrl);

    /// <summary>
    /// True until the notification has been opened.
    /// </summary>
    public bool IsNew => LanrovoNotification.Viewed == null;

    /// <summary>
    /// Unread rows use the theme's text color, read rows are grayed.
    /// </summary>
    public Color TextColor => !IsNew ? Colors.Gray
        : Application.Current?.RequestedTheme == AppTheme.Dark ? Colors.White : Colors.Black;

    /// <summary>
    /// For example "Just now", "5 minutes ago", "3 hours ago", "2 days ago", then the date.
    /// </summary>
    public string AgeCaption
    {
        get
        {
            var age = DateTime.Now - LanrovoNotification.Received;
            if (age.TotalMinutes < 1)
                return "Just now";
            if (age.TotalHours < 1)
                return Plural((int)age.TotalMinutes, "minute");
            if (age.TotalDays < 1)
                return Plural((int)age.TotalHours, "hour");
            if (age.TotalDays < 7)
                return Plural((int)age.TotalDays, "day");
            return LanrovoNotification.Received.ToString("MMM d, yyyy");
        }
    }

    static string Plural(int count, string unit) => $"{count} {unit}{(count == 1 ? "" : "s")} ago";

    /// <summary>
    /// Called after the notification was marked as viewed.
    /// </summary>
    public void RefreshReadState()
    {
        RaisePropertyChanged(nameof(IsNew));
        RaisePropertyChanged(nameof(TextColor));
    }
}

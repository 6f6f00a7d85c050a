/*
 * Wraps each notification NotificationsMgr holds in a row view model and sets two flags that
 * choose between the list, an empty message and an offline message. Initialize does the first load
 * and sets IsInitialized. Until then OnAppearing does not reload. The show and delete commands
 * change the manager first and then update the rows in place, without a full reload.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The notifications NotificationsMgr keeps, newest first. Opening one marks it viewed; deleting
/// one removes it from the manager. The manager raises the new unread count for the tab icon.
/// </summary>
public partial class NotificationsViewModel : TalvabexViewModel
{
    [ObservableProperty]
    ObservableCollection<LanrovoNotificationViewModel> lanrovoNotifications = new();

    [ObservableProperty]
    bool showEmptyMessage;

    [ObservableProperty]
    bool showOfflineMessage;

    public string EmptyMessage => "You have no notifications.";
    public string OfflineMessage => "You appear to be offline. New notifications will show when you are back online.";

    public NotificationsViewModel()
    {
        Title = "Notifications";
        AutoTrackTealiumPageView = true;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics?.MeasureScreen(AnalyticsScreenNames.Notifications);
        LoadNotifications();
        IsInitialized = true;
    }

    /// <summary>
    /// Reloads on every return to the list, so read states set on the detail page show.
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        if (IsInitialized)
        {
            LoadNotifications();
        }
    }

    void LoadNotifications()
    {
        try
        {
            var rows = NotificationsMgr.Instance.GetNotifications()
                .OrderByDescending(n => n.Received)
                .Select(n => new LanrovoNotificationViewModel(n));
            // The whole collection is replaced instead of edited, so the generated property raises
            // one change for the bound list. A failed read leaves an empty list, which the empty
            // message then covers.
            LanrovoNotifications = new ObservableCollection<LanrovoNotificationViewModel>(rows);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            LanrovoNotifications = new ObservableCollection<LanrovoNotificationViewModel>();
        }
        UpdateMessages();
    }

    void UpdateMessages()
    {
        ShowOfflineMessage = MobileApp.Instance?.Mode == MobileAppMode.Offline;
        // Offline takes priority: while offline, ShowEmptyMessage stays false even with zero rows,
        // so at most one of the two messages shows.
        ShowEmptyMessage = !ShowOfflineMessage && LanrovoNotifications.Count == 0;
    }

    [RelayCommand]
    async Task ShowNotificationDetail(LanrovoNotificationViewModel item)
    {
        if (item == null)
            return;

        // Only a new notification is marked viewed and counted in analytics; reopening one already
        // read just navigates. RefreshReadState updates the row at once, before any reload.
        if (item.IsNew)
        {
            NotificationsMgr.Instance.MarkViewed(item.LanrovoNotification);
            item.RefreshReadState();
            Analytics?.MeasureEvent(AnalyticsEventIds.NotificationViewed);
        }

        await Navigate<NotificationDetailViewModel, NotificationDetailViewModel.Parameters>(
            new NotificationDetailViewModel.Parameters { Notification = item.LanrovoNotification });
    }

    [RelayCommand]
    void DeleteNotification(LanrovoRemoteNotification notification)
    {
        if (notification == null)
            return;

        NotificationsMgr.Instance.DeleteNotification(notification);
        // Rows are matched with == against each row's notification. If none matches, only the
        // manager's copy is removed.
        var row = LanrovoNotifications.FirstOrDefault(r => r.LanrovoNotification == notification);
        if (row != null)
        {
            LanrovoNotifications.Remove(row);
        }
        // Deleting the last row while online switches the empty message on.
        UpdateMessages();
    }
}

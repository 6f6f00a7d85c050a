/*
 * Bridges the notification preferences stored in Settings with the device-level state exposed by
 * the injected IPushNotificationHelper. ShowPushNotificationPrompts combines both sources with
 * login state. DisplayOpenNotificationSettingsDialog offers the system settings page after an
 * earlier denial.
 */
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.Utilities;

public class PushNotificationSettingsHelper
{
    readonly IPushNotificationHelper _pushNotificationHelper;
    public bool LocalPushNotificationAppSetting => Settings.NotificationsAllowed;

    public PushNotificationSettingsHelper(IPushNotificationHelper pushNotificationHelper)
    {
        _pushNotificationHelper = pushNotificationHelper;
    }

    public void UpdateFuturePushNotificationPromptsSetting(bool show)
    {
        Settings.ShowFuturePushNotificationPrompts = show;
    }

    public async Task<bool> ShowPushNotificationPrompts()
    {
        // Prompts only when all four hold: the device disallows notifications, the local setting
        // is off, future prompts are still enabled, and the user is logged in. The device query is
        // awaited first.
        return !await GetDevicePushNotificationSetting() && !LocalPushNotificationAppSetting && Settings.ShowFuturePushNotificationPrompts && Account.Instance.IsLoggedIn;
    }

    public void UpdateLocalPushNotificationDeviceSetting(bool allow)
    {
        Settings.NotificationsAllowed = allow;
    }

    public async Task<bool> GetDevicePushNotificationSetting()
    {
        return await _pushNotificationHelper.PushNotificationsAllowed();
    }

    public Task<bool> EnablePushNotificationsForDevice()
    {
        return _pushNotificationHelper.EnablePushNotificationsForDevice();
    }

    public async Task DisplayOpenNotificationSettingsDialog()
    {
        if (await _pushNotificationHelper.HasUserPreviouslyDeniedNotifications())
        {
            string alertMessage = "Receiving notifications is currently disabled. Please update your settings and allow notifications.";
            string openSettings = "Open Settings";
            string cancel = "Cancel";

            bool isConfirmed = await App.Current.MainPage.DisplayAlert("", alertMessage, openSettings, cancel);

            if (isConfirmed)
            {
                _pushNotificationHelper.OpenSettings();
            }
        }

        // Set on every call, whether or not the dialog was shown or confirmed.
        Settings.HasUserDeniedRemoteNotifications = true;
    }
}

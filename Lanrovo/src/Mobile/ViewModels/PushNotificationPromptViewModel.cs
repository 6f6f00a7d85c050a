/*
 * Shows a card asking the user to turn on push notifications and keeps the stored notification
 * setting in step with the device permission. Initialize and a successful enable both call
 * RefreshCardVisibility, which re-reads the permission, sets ShowPrompt and, only when the
 * permission differs from the stored value, registers or disables the device. A failed enable can
 * instead offer the system settings and records that notifications were denied.
 */
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using CommunityToolkit.Mvvm.Messaging;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class PushNotificationPromptViewModel : TalvabexViewModel
    {
        private IPushNotificationHelper _pushNotificationHelper;
        private bool _showPrompt;

        public PushNotificationPromptViewModel()
        {
            _pushNotificationHelper = ServiceHelper.GetService<IPushNotificationHelper>();
            // The handler runs through SetupAsyncCommand, so any bound button triggers the
            // helper's enable flow.
            EnableRemoteNotificationsCommand = SetupAsyncCommand(EnableRemoteNotificationsHandler);
        }

        public string PromptTitle { get => "Don't Miss Anything"; }
        public string PromptDetails { get => "Find out about special offers, new rewards, and advance tickets for the biggest movies."; }
        public string PromptButtonTitle { get => "Enable Push Notifications"; }
        public bool ShowPrompt
        {
            get => _showPrompt;
            // Raising the change here is what makes a bound card appear or hide; only this class
            // and subclasses may set it.
            protected set
            {
                _showPrompt = value;
                RaisePropertyChanged(nameof(ShowPrompt));
            }
        }
        public ICommand EnableRemoteNotificationsCommand { get; protected set; }

        private async Task EnableRemoteNotificationsHandler()
        {
            var notificationsEnabled = await _pushNotificationHelper.EnablePushNotificationsForDevice();

            if (notificationsEnabled)
                await RefreshCardVisibility();
            else
                await NotifyUserToOpenSettings();
        }

        private async Task NotifyUserToOpenSettings()
        {
            // The settings dialog appears only after an earlier denial, but the denial flag below
            // is set on every failed enable.
            if (await _pushNotificationHelper.HasUserPreviouslyDeniedNotifications())
            {
                var title = string.Empty;

                var message = "Receiving notifications is currently disabled. Please update your settings and allow notifications.";
                var positiveResult = "Open Settings";
                var negativeResult = "Cancel";

                var result = await App.Current.MainPage.DisplayAlert(title, message, positiveResult, negativeResult);

                if (result)
                    _pushNotificationHelper.OpenSettings();
            }

            Settings.HasUserDeniedRemoteNotifications = true;
        }

        public async override Task Initialize()
        {
            await base.Initialize();
            await RefreshCardVisibility();
        }

        public async Task RefreshCardVisibility()
        {
            try
            {
                var notificationsAllowed = await _pushNotificationHelper.PushNotificationsAllowed();

                ShowPrompt = !notificationsAllowed;

                // Acting only on a change keeps repeated refreshes from re-registering the device
                // or re-sending the refresh message.
                if (notificationsAllowed != Settings.NotificationsAllowed)
                {
                    Settings.NotificationsAllowed = notificationsAllowed;

                    if (notificationsAllowed)
                    {
                        // This call is not awaited, so the message below can be sent before
                        // registration finishes.
                        MobileApp.Instance.RegisterMobileDeviceAsync(true);
                        WeakReferenceMessenger.Default.Send(new RefreshMessage(Enums.RefreshFlag.PushNotificationSettingChanged));
                    }
                    else
                    {
                        MobileApp.Instance.DisableDeviceForPushNotifications();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; if the permission check throws, ShowPrompt
                // keeps its previous value.
                MobileApp.Instance.LogException(e);
            }
        }
    }
}

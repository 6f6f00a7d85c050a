/*
 * Drives a card that asks the user to turn on push notifications. Whether the card shows comes
 * from a settings helper built around the injected push helper, and it is re-checked on Initialize
 * and after each action. UpdateTalvabexRemoteNotification compares the device's current permission
 * with the stored app setting and registers or disables the device only when the two differ. The
 * enable and dismiss commands change settings, re-check visibility where needed, and then
 * broadcast a RefreshMessage so other listeners can react.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class DismissiblePushNotificationPromptViewModel : TalvabexViewModel
    {
        public string PromptTitle => "Remind Me";
        public string PromptDetails => "Enable push notifications and we'll send you updates for the movies in your Watch List.";
        public string PromptButtonTitle => "Enable Push Notifications";

        readonly PushNotificationSettingsHelper _pushNotificationSettingsHelper;

        /// <summary>
        /// The toolkit generates the observable ShowPrompt property from this field;
        /// RefreshCardVisibility is the only place in this class that assigns it.
        /// </summary>
        [ObservableProperty]
        bool _showPrompt;

        public DismissiblePushNotificationPromptViewModel(IPushNotificationHelper pushNotificationHelper)
        {
            _pushNotificationSettingsHelper = new PushNotificationSettingsHelper(pushNotificationHelper);
        }

        public async override Task Initialize()
        {
            await RefreshCardVisibility();
        }

        public async Task RefreshCardVisibility()
        {
            try
            {
                // If the helper throws, the exception is logged and ShowPrompt keeps its previous
                // value.
                ShowPrompt = await _pushNotificationSettingsHelper.ShowPushNotificationPrompts();
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        public async Task UpdateTalvabexRemoteNotification()
        {
            try
            {
                // Need to refresh card visibility
                await RefreshCardVisibility();

                var isPushNotificationEnabled = await _pushNotificationSettingsHelper.GetDevicePushNotificationSetting();

                // Acts only on a change: if the stored value is true and the device now reports
                // false, the stored value becomes false and the device is disabled; if the values
                // match, nothing is called.
                if (_pushNotificationSettingsHelper.LocalPushNotificationAppSetting != isPushNotificationEnabled)
                {
                    // The stored value is updated before registering or disabling, so the next
                    // comparison uses the new state.
                    _pushNotificationSettingsHelper.UpdateLocalPushNotificationDeviceSetting(isPushNotificationEnabled);

                    if (isPushNotificationEnabled)
                    {
                        MobileApp.Instance.RegisterMobileDeviceAsync(true);
                    }
                    else
                    {
                        MobileApp.Instance.DisableDeviceForPushNotifications();
                    }
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        [RelayCommand]
        private async Task EnableRemoteNotifications()
        {
            // A false result covers any case where notifications did not end up enabled, so the
            // user is offered the settings dialog instead.
            var pushNotificationEnabled = await _pushNotificationSettingsHelper.EnablePushNotificationsForDevice();

            if (pushNotificationEnabled)
            {
                await RefreshCardVisibility();
            }
            else
            {
                await _pushNotificationSettingsHelper.DisplayOpenNotificationSettingsDialog();
            }

            // Sent after either branch, so listeners refresh whether enabling succeeded or not.
            WeakReferenceMessenger.Default.Send(new RefreshMessage(RefreshFlag.PushNotificationSettingChanged));
        }

        [RelayCommand]
        private async Task DismissFuturePushNotificationPrompts()
        {
            try
            {
                // Passing false turns off future prompts; the refresh that follows lets ShowPrompt
                // pick up the new setting.
                _pushNotificationSettingsHelper.UpdateFuturePushNotificationPromptsSetting(false);

                // Refreshes card visibility
                await RefreshCardVisibility();

                WeakReferenceMessenger.Default.Send(new RefreshMessage(RefreshFlag.PushNotificationSettingChanged));
            }
            catch (Exception ex)
            {
                // Unlike the other methods, failures here are shown to the user as an alert rather
                // than only logged.
                HandleException(ex, "Can't open settings", false, TalvabexViewModel.HandleExceptionType.ShowAlert);
            }
        }
    }
}

/*
 * Wraps one verified two-factor device for display and lets the user remove it through the
 * customer API. ToViewModels builds one view model per device from a server list, and each
 * instance resolves its own customer client from the service container. The RemoveDevice command
 * sends the signed-in customer's id and the device id. On success it shows a toast and broadcasts
 * MFADeviceRemovedMessage so listeners can refresh, and if the removed device is this phone it
 * logs out and returns to the root page. A false result or any exception shows the same error
 * alert.
 */
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class VerifiedDeviceViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        private VerifiedDevice verifiedDevice;

        private readonly ICustomerClient _customerClient;

        public VerifiedDeviceViewModel(VerifiedDevice verifiedDevice)
        {
            VerifiedDevice = verifiedDevice;
            // The client is resolved here rather than passed in, so ToViewModels can build
            // instances from a device alone.
            _customerClient = ServiceHelper.GetService<ICustomerClient>();
        }

        public static List<VerifiedDeviceViewModel> ToViewModels(List<VerifiedDevice> verifiedDevices)
        {
            List<VerifiedDeviceViewModel> viewModels = new List<VerifiedDeviceViewModel>();

            // An empty list yields an empty result; a null list throws here.
            foreach(VerifiedDevice device in verifiedDevices)
            {
                viewModels.Add(new VerifiedDeviceViewModel(device));
            }

            return viewModels;
        }

        [RelayCommand]
        private async Task RemoveDevice()
        {
            try
            {
                // Depends on Account.Instance.Customer being set; if reading it throws, the catch
                // below shows the error alert.
                var response = await _customerClient.RemoveVerifiedDevice(Account.Instance.Customer.Id, VerifiedDevice.DeviceId);

                if (response.Data)
                {
                    ShowPopToast($"{VerifiedDevice.DeviceName} removed from Two-Factor Authentication", 2000);
                    // Sent before the own-device check, so listeners are told of the removal even
                    // when the app then signs out.
                    WeakReferenceMessenger.Default.Send(new MFADeviceRemovedMessage());

                    //If removing its own device, clear login, pop and close settings page and move to Sign In page
                    if (VerifiedDevice.DeviceId.Equals(MobileApp.Instance.DeviceId)) 
                    {
                        Account.Instance.Logout(true);
                        await ClearToRoot();
                        return;
                    }
                }
                else
                {
                    var alertTitle = "Error Removing Device";
                    var alertBody = $"Error removing {VerifiedDevice.DeviceName} from Two-Factor Authentication";
                    var buttonText = "OK";

                    ShowAlert(alertTitle, alertBody, buttonText);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);

                var alertTitle = "Error Removing Device";
                var alertBody = $"Error removing {VerifiedDevice.DeviceName} from Two-Factor Authentication";
                var buttonText = "OK";

                ShowAlert(alertTitle, alertBody, buttonText);
            }
        }
    }
}

/*
 * Backs the two confirmation screens shown after two-factor authentication is turned on or off.
 * MFAConfirmationViewModel shows the manage-devices button unless Prepare switches it off. Done
 * closes the screen, and ManageDevices closes it before opening MFAManageDevicesViewModel.
 * MFADisabledConfirmationViewModel offers only Done.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class MFAConfirmationViewModel : TalvabexViewModel<MFAConfirmationViewModel.Parameters>
    {
        public MFAConfirmationViewModel()
        {
            // Defaults to true so the button still shows when Prepare receives null.
            ShowManageDevicesButton = true;
        }

        public string TopMessage
        {
            get
            {
                return "Your Device has Been Verified for Two-Factor Authentication";
            }
        }
        public string Primary_Button_Text { get => "Done"; }
        public string Secondary_Button_Text { get => "Manage Authorized Devices"; }

        [RelayCommand]
        async Task Done()
        {
            await Close();
        }

        [RelayCommand]
        async Task ManageDevices()
        {
            // The screen is closed before navigating, so the device list is opened from this view
            // model after its own page is gone.
            await Close();
            await this.Navigate<MFAManageDevicesViewModel>(true);
        }

        [ObservableProperty]
        private bool _showManageDevicesButton;

        public override void Prepare(Parameters parameter)
        {
            // A null parameter keeps the constructor's true value.
            if (parameter != null)
            {
                ShowManageDevicesButton = parameter.ShowManageDevicesButton;
            }
        }

        public class Parameters
        {
            public bool ShowManageDevicesButton { get; set; }
        }
    }


    public partial class MFADisabledConfirmationViewModel : TalvabexViewModel
    {
        public MFADisabledConfirmationViewModel()
        {
        }

        [RelayCommand]
        async Task Done()
        {
            await Close();
        }
    }
}

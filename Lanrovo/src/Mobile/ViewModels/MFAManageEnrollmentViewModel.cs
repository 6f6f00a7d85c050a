/*
 * Shows whether the current customer is enrolled in two-factor authentication and offers a command
 * that opens the approved-devices screen.
 */
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class MFAManageEnrollmentViewModel : TalvabexViewModel
{
    public bool IsMFAEnabled => Account.Instance.Customer.MFAEnrolled;
    
    public MFAManageEnrollmentViewModel()
    {
        Title = "Two-Factor Authentication";
    }

    [RelayCommand]
    private async Task ManageMFADevices()
    {
        await this.Navigate<MFAManageDevicesViewModel>(true);
    }
}

/*
 * Code-behind binding a XAML page to MFAManageDevicesViewModel; its constructor only loads the
 * markup.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MFAManageDevicesPage : TalvabexContentPage<MFAManageDevicesViewModel>
{
    public MFAManageDevicesPage()
    {
        InitializeComponent();
    }
}

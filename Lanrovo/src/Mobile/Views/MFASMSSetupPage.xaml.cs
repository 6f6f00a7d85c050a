/*
 * Code-behind of the MFASMSSetupViewModel page; it only loads the page's markup.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MFASMSSetupPage : TalvabexContentPage<MFASMSSetupViewModel>
{
    public MFASMSSetupPage()
    {
        InitializeComponent();
    }
}

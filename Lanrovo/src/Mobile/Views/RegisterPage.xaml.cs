/*
 * Page whose view model is a RegisterViewModel; InitializeComponent builds its layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class RegisterPage : TalvabexContentPage<RegisterViewModel>
{
    public RegisterPage()
    {
        InitializeComponent();
    }
}

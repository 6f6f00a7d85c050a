/*
 * Builds the page's XAML-defined controls, then binds them to the view model passed in.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class ChangePasswordPage : TalvabexContentPage<ChangePasswordViewModel>
{
    public ChangePasswordPage(ChangePasswordViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}

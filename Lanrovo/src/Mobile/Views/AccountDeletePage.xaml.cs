/*
 * Builds the page's XAML-defined view, then makes the supplied view model its binding context.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class AccountDeletePage : TalvabexContentPage<AccountDeleteViewModel>
{
    public AccountDeletePage(AccountDeleteViewModel vm)
    {
        InitializeComponent();

        BindingContext = vm;
    }
}

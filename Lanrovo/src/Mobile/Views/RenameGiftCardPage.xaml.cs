/*
 * Builds the XAML page and binds it to the constructor-supplied view model.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class RenameGiftCardPage : TalvabexContentPage<RenameGiftCardViewModel>
{
    public RenameGiftCardPage(RenameGiftCardViewModel vm)
    {
        InitializeComponent();
        // Child elements inherit this binding context, so their XAML bindings resolve against vm.
        BindingContext = vm;
    }
}

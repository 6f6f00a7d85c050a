/*
 * Loads the signed-out user layout for its typed view model; the binding-context override only
 * defers to the base behaviour.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class SignedOutUserTemplate : TalvabexContentView<SignedOutUserViewModel>
{
    public SignedOutUserTemplate()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
    }
}

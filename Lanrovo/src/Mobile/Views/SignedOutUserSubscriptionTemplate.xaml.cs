/*
 * Loads the subscription layout for its typed view model; it adds no logic of its own.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;
public partial class SignedOutUserSubscriptionTemplate : TalvabexContentView<SignedOutUserSubscriptionViewModel>
{
    public SignedOutUserSubscriptionTemplate()
    {
        InitializeComponent();
    }
}

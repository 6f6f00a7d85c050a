/*
 * Code-behind for a XAML view, typed to FailedSubscriptionPaymentViewModel through its generic
 * base class.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class FailedSubscriptionPaymentView : TalvabexContentView<FailedSubscriptionPaymentViewModel>
{
    public FailedSubscriptionPaymentView()
    {
        // Builds the controls declared in the paired XAML markup.
        InitializeComponent();
    }
}

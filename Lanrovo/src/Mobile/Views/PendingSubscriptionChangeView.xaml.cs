namespace Lanrovo.Mobile.Views;

/// <summary>
/// The membership's pending plan change, shown on Manage Your Membership; bound to
/// SubscriptionsMainViewModel.
/// </summary>
public partial class PendingSubscriptionChangeView : ContentView
{
    public PendingSubscriptionChangeView()
    {
        InitializeComponent();
    }
}

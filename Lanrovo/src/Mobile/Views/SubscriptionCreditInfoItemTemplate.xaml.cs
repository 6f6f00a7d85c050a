namespace Lanrovo.Mobile.Views;

/// <summary>
/// Rewards-tab panel for a SubscriptionCreditInfoViewModel.
/// </summary>
public partial class SubscriptionCreditInfoItemTemplate : ContentView
{
    public SubscriptionCreditInfoItemTemplate()
    {
        InitializeComponent();
    }
}

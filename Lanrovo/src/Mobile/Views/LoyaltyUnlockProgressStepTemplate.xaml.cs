namespace Lanrovo.Mobile.Views;

/// <summary>
/// One step toward unlocking a reward (a LoyaltyProgressStep): its name, value and whether it is done.
/// </summary>
public partial class LoyaltyUnlockProgressStepTemplate : ContentView
{
    public LoyaltyUnlockProgressStepTemplate()
    {
        InitializeComponent();
    }
}

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Test rewards screen; its page shows a fixed label only.
/// </summary>
public class TestRewardsViewModel : TalvabexViewModel
{
    public TestRewardsViewModel()
    {
        Title = "Test Rewards";
    }
}

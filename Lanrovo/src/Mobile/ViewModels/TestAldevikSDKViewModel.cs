namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Test screen of the Aldevik ad SDK; its page starts the SDK and adds the ad views itself.
/// </summary>
public class TestAldevikSDKViewModel : TalvabexViewModel
{
    public TestAldevikSDKViewModel()
    {
        Title = "Aldevik SDK";
    }
}

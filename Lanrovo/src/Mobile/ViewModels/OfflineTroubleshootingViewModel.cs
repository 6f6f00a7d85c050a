namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The connection tips page; its text is all in the page.
/// </summary>
public class OfflineTroubleshootingViewModel : TalvabexViewModel
{
    public OfflineTroubleshootingViewModel()
    {
        Title = "Troubleshooting";
    }
}

using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Generic Test Details page for a test page that uses the TalvabexContentPage wrapper.
/// </summary>
public partial class TestDetailsPage : TalvabexContentPage<TestDetailsViewModel>
{
    /// <summary>
    /// Parameterless so Shell routing can construct it; view model comes from TalvabexContentPage.
    /// </summary>
    public TestDetailsPage()
    {
        InitializeComponent();
    }
}

/*
 * Page bound to a TestTextFileViewerViewModel; InitializeComponent builds its layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestTextFileViewerPage : TalvabexContentPage<TestTextFileViewerViewModel>
{
    public TestTextFileViewerPage()
    {
        InitializeComponent();
    }
}

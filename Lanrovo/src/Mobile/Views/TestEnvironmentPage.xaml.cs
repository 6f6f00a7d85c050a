/*
 * MAUI page code-behind typed with TestEnvironmentViewModel through the TalvabexContentPage base.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class TestEnvironmentPage : TalvabexContentPage<ViewModels.TestEnvironmentViewModel>
{
    /// <summary>
    /// InitializeComponent builds the controls declared in this page's XAML.
    /// </summary>
    public TestEnvironmentPage() => InitializeComponent();
}

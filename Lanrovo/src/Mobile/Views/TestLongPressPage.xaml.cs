/*
 * Code-behind for a test page whose long-press completion handler asks the page's view model to
 * show an "OK" alert titled "Red Box".
 */
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls.Shapes;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestLongPressPage : TalvabexContentPage<TestLongPressViewModel>
{
    public TestLongPressPage()
	{
		InitializeComponent();
	}

    /// <summary>
    /// Shows the alert through the view model rather than the page itself.
    /// </summary>
    private void TouchBehavior_LongPressCompleted(object sender, LongPressCompletedEventArgs e)
    {
        // ViewModel is supplied by the TalvabexContentPage base type.
        ViewModel.ShowAlert("Red Box", "Long Press Completed Handler", "OK");
    }
}

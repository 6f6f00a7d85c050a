/*
 * Code-behind for a page bound to TestingViewModel; its click handler shows a top toast popup
 * through the Mopups service.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestingPage : TalvabexContentPage<TestingViewModel>
{
    public TestingPage()
    {
        InitializeComponent();
    }

    private async void Test_Top_Toast_Clicked(object sender, EventArgs e)
    {
        // The message is long on purpose, so the toast's word wrapping and layout can be checked.
        var page = new TopToastPopupPage("This is kind of a long toast message just so that we can see how the word wrapping is working and the things lay out correctly", 3000);
        // The true argument animates the push.
        await Mopups.Services.MopupService.Instance.PushAsync(page, true);
    }
}

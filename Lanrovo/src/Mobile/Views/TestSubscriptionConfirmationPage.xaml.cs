using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestSubscriptionConfirmationPage : TalvabexContentPage<TestSubscriptionConfirmationViewModel>
{
    public TestSubscriptionConfirmationPage()
    {
        InitializeComponent();
    }

    private void PageLoaded(object sender, EventArgs e) => ViewModel?.TrackTealiumPageEvents();

    // A load still running when the page goes must not leave its progress indicator up.
    private void OnPageDisappear(object sender, EventArgs e) => ViewModel?.DismissProgress();
}

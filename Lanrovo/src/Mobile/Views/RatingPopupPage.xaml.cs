using CommunityToolkit.Maui.Views;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Asks for a store rating; closes with true for Rate Now and false for No Thanks (a tap outside
/// closes with no answer).
/// </summary>
public partial class RatingPopupPage : Popup
{
    public RatingPopupPage()
    {
        InitializeComponent();
    }

    public RatingPopupPage(RatingPopupViewModel viewModel) : this()
    {
        BindingContext = viewModel;
    }

    async void OnRateNowClicked(object sender, EventArgs e) => await CloseAsync(true);

    async void OnNoThanksClicked(object sender, EventArgs e) => await CloseAsync(false);
}

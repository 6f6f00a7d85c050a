/*
 * Shows one coupon reward row with a circular image and sends taps to the account dashboard. Each
 * binding-context change rebuilds the image's circle crop, and a tap passes the bound reward to
 * the dashboard view model's coupon-card command.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;
using FFImageLoading.Maui;
using FFImageLoading.Transformations;

namespace Lanrovo.Mobile.Views;

public partial class YourCouponRewardItemView : ContentView
{
    private const string INVOKED_FROM = "Account Dashboard";

    public YourCouponRewardItemView()
    {
        InitializeComponent();
        BindingContextChanged += View_BindingContextChanged;
    }

    private void View_BindingContextChanged(object? sender, EventArgs e)
    {
        //Circle round the image
        var transformation = new CircleTransformation();
        // Only non-dark themes get a 2-unit border in the named border colour; dark theme gets a
        // plain circle.
        if (App.Current.RequestedTheme is not AppTheme.Dark)
        {
            transformation.BorderSize = 2;
            transformation.BorderHexColor = App.Current.NamedResources.historyImageBorderColor.GetHexValue();
        }
        // Each binding-context change replaces the CircleTransformation; the list is
        // cleared first, so a recycled row keeps only one.
        itemImage.Transformations.Clear();
        itemImage.Transformations.Add(transformation);
    }


    private void CouponTapped(object sender, EventArgs e)
    {
        // The binding context must be this reward type, or the cast throws.
        var reward = (LoyaltyCustomerRewardMiniViewModel)BindingContext;

        var accountDashboardViewModel = Utilities.ServiceHelper.GetService<AccountDashboardViewModel>();

        // If no dashboard view model is resolved, the tap is ignored.
        if (accountDashboardViewModel is null)
            return;

        accountDashboardViewModel.ShowCouponCardCommand.Execute(reward);
    }
}

/*
 * When a reward view model is bound, shows the coupon artwork sized to the screen width at a 16:9
 * ratio, plus a QR code that the view model generates.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class CouponItemTemplate : CustomElements.TalvabexContentView<LoyaltyCustomerRewardMiniViewModel>
{
    readonly object _qrCodeImageLock = new object();

    public CouponItemTemplate()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (ViewModel != null)
        {
            RewardImage.Source = App.Current.NamedResources.coupon_scan_and_save;
            RewardImage.ResizeKeepingAspectRatio(App.Current.ScreenWidth, 16.0/9.0);

            SetQrCodeImage();
        }
    }

    private void SetQrCodeImage()
    {
        // Runs on every binding change with a view model, so a reused view shows the code of its
        // current reward.
        qrCodeImageView.Value = ViewModel.GenerateCouponQRCode();
    }
}

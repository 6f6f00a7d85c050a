/*
 * Sizes the gift card image from the screen width when built, and shows the bound card's number in
 * the QR code view whenever the binding context changes.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class GiftCardItemTemplate : TalvabexContentView<GiftCardDetailViewModel> {
    private readonly object _qrCodeImageLock = new object();

    public GiftCardItemTemplate() {
        InitializeComponent();
        this.giftCardImage.ResizeKeepingAspectRatio(App.Current.ScreenWidth, 1.7777777777777777);
    }

    protected override void OnBindingContextChanged() {
        base.OnBindingContextChanged();

        // Without a view model, the QR view keeps its previous value, since nothing clears it
        // here.
        if (ViewModel != null) {
            this.giftCardQrCodeImageView.Value = this.ViewModel.GiftCardNumber;
        }
    }

    
}

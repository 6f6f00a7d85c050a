using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Facebook;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// What the ticket and the food confirmation screens share: the order looked up by email and
/// confirmation number, its QR code, and the state of the load.
/// </summary>
public abstract partial class BuyBaseConfirmationViewModel : TalvabexViewModel
{
    public const string PurchaseDescriptionFallback = "Thank you for your purchase. Your receipt has been emailed to you and your order is saved under Your Purchases.";
    public const string PurchaseDescriptionSignedOutFallback = "Thank you for your purchase. Your receipt has been emailed to you. Sign in next time to keep your orders in the app.";
    public const string RefundDescriptionFallback = "Your refund is complete. It goes back to the card you paid with.";

    /// <summary>
    /// Navigation input. A ConfirmationId of -1 means no order was named.
    /// </summary>
    public class Parameters
    {
        public string EmailId { get; set; }
        public long ConfirmationId { get; set; } = -1;
        public bool PurchaseCompletion { get; set; }
    }

    protected readonly IQrCodeService _qrCodeService;
    protected readonly IFacebook _facebook;
    protected readonly ITalvabexAppInfo _appInfo;
    protected readonly IDataService _dataService;

    [ObservableProperty] string emailId;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(ConfirmationIdCaption))]
    protected long _confirmationId = -1;

    /// <summary>
    /// True when the screen opens straight after checkout, false when an earlier order is looked
    /// up.
    /// </summary>
    [ObservableProperty] bool purchaseCompletion;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsPurchase), nameof(IsRefund), nameof(QRCodePanelHeader))]
    PurchaseConfirmationViewModel confirmationViewModel;

    [ObservableProperty] byte[] qrCodeImageBytes;

    /// <summary>
    /// Shown instead of the order when loading a just-bought order failed, with a retry.
    /// </summary>
    [ObservableProperty] bool showLoadErrorLayout;

    [ObservableProperty] SignedOutUserViewModel signedOutUserViewModel;

    [ObservableProperty] MFAEnableCardViewModel mFAEnableCardViewModel;

    public bool IsPurchase => ConfirmationViewModel?.IsPurchase == true;
    public bool IsRefund => ConfirmationViewModel?.IsRefund == true;
    public string ConfirmationIdCaption => ConfirmationId.ToString();
    public string QRCodePanelHeader => IsRefund ? "Refund Number" : "Confirmation Number";
    public string PurchaseLoadErrorHeader => "We couldn't load your order";
    public string PurchaseLoadErrorDescription => "Your purchase went through and your receipt is on its way by email. Tap Try Again to show the order here.";

    protected BuyBaseConfirmationViewModel(IQrCodeService qrCodeService, IFacebook facebook, ITalvabexAppInfo appInfo, IDataService dataService)
    {
        _qrCodeService = qrCodeService;
        _facebook = facebook;
        _appInfo = appInfo;
        _dataService = dataService;
    }

    /// <summary>
    /// The QR code holds the confirmation number; a failure leaves the screen without it.
    /// </summary>
    protected async Task LoadQrCode()
    {
        try
        {
            QrCodeImageBytes = await _qrCodeService.GetQrCodeBytesAsync(ConfirmationId.ToString(), 175, 175);
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);
        }
    }
}

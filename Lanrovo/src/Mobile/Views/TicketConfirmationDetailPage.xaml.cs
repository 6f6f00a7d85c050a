/*
 * Builds the page, hands the brightness service to the base class, then restores device brightness
 * once components are initialized.
 */
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.Views;

public partial class TicketConfirmationDetailPage 
{
    readonly object _qrCodeImageLock = new();   

    public TicketConfirmationDetailPage(IDeviceBrightnessService deviceBrightnessService): base(deviceBrightnessService)
    {
       
        InitializeComponent();
        // A null service still reaches the base constructor; only the restore is skipped.
        if (deviceBrightnessService != null)
        {
            deviceBrightnessService.RestoreBrightness();
        }
    }
}

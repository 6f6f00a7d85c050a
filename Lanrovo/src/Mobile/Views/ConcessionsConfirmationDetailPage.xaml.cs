/*
 * Code-behind page for the concessions confirmation detail view model, which passes the brightness
 * service to its base page.
 */
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.Views;

public partial class ConcessionsConfirmationDetailPage : TalvabexContentPage<ViewModels.ConcessionsConfirmationDetailViewModel>
{
    private readonly object _qrCodeImageLock = new();

    public ConcessionsConfirmationDetailPage(IDeviceBrightnessService deviceBrightnessService)
        : base(deviceBrightnessService)
    {
        // Builds the controls declared in the page's XAML.
        InitializeComponent();
    }
}

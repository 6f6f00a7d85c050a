using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.CustomElements;

/// <summary>
/// The name some XAML files give the screen base; it is Views.TalvabexContentPage.
/// </summary>
public class TalvabexContentPage<TViewModel> : Views.TalvabexContentPage<TViewModel>
    where TViewModel : class, ITalvabexViewModel
{
    public TalvabexContentPage() { }

    public TalvabexContentPage(Services.IDeviceBrightnessService deviceBrightnessService) : base(deviceBrightnessService) { }

    public TalvabexContentPage(TViewModel viewModel) : base(viewModel) { }
}

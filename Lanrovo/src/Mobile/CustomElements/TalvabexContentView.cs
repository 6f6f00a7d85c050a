using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.CustomElements;

/// <summary>
/// The names some XAML files give the view bases; they are Views.TalvabexContentView.
/// </summary>
public class TalvabexContentView : Views.TalvabexContentView
{
}

public class TalvabexContentView<TViewModel> : Views.TalvabexContentView<TViewModel>
    where TViewModel : class, ITalvabexViewModel
{
}

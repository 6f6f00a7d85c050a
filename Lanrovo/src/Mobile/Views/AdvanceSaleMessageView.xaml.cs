using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// A note about when a movie's showtimes start; its button jumps to that date.
/// </summary>
public partial class AdvanceSaleMessageView : TalvabexContentView<AdvanceSaleMessageViewModel>
{
    public AdvanceSaleMessageView()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind that only loads the XAML for a view typed to UpsellSIATViewModel.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class UpsellSIATView : TalvabexContentView<UpsellSIATViewModel>
{
    public UpsellSIATView()
    {
        InitializeComponent();
    }
}

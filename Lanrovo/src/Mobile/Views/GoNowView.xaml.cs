/*
 * Code-behind for a XAML view whose generic base class is typed with GoNowViewModel.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class GoNowView : TalvabexContentView<GoNowViewModel>
{
	public GoNowView()
    {
        // Builds the elements declared in the matching XAML file.
        InitializeComponent();
    }
}

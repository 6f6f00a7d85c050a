/*
 * Binds the view to TalvabexPlatinumGradientViewModel through its generic base; the constructor
 * just loads the paired XAML layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TalvabexPlatinumGradientView : TalvabexContentView<TalvabexPlatinumGradientViewModel>
{
	public TalvabexPlatinumGradientView()
	{
		InitializeComponent();
	}
}

/*
 * Page for omni-search theater results; its constructor only loads the XAML-defined layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class OmniSearchTheaterResultPage : TalvabexContentPage<OmniSearchTheaterResultViewModel>
{
#region Constructor

	public OmniSearchTheaterResultPage()
	{
		InitializeComponent();
	}

#endregion
}

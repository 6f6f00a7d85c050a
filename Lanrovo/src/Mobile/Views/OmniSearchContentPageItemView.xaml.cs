using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// A search result row for a content page, showing its icon, title and sidebar text.
/// Tapping the row runs the viewmodel's command that opens the content page.
/// </summary>
public partial class OmniSearchContentPageItemView : TalvabexContentView<OmniSearchContentPageItemViewModel>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="OmniSearchContentPageItemView"/> class.
	/// </summary>
	public OmniSearchContentPageItemView()
	{
		// Loads the XAML layout and its bindings; the tap command and labels are bound to the
		// viewmodel's ViewContentPageCommand and ContentPage.
		InitializeComponent();
	}
}

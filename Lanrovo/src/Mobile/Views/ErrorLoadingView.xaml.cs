/*
 * Defines a content view whose layout is built from its paired XAML markup.
 */
using Lanrovo.Mobile.CustomElements;
using Microsoft.Maui.Controls.Shapes;

namespace Lanrovo.Mobile.Views;

public partial class ErrorLoadingView : CustomElements.TalvabexContentView
{
	public ErrorLoadingView()
	{
		// Loads the XAML-declared controls; without this call none of them are created.
		InitializeComponent();
	}
}

/*
 * Code-behind for a MAUI content view; its constructor just loads the XAML layout.
 */
using Microsoft.Maui.Controls.Shapes;
using Point = Microsoft.Maui.Graphics.Point;

namespace Lanrovo.Mobile.Views;

public partial class ErrorLoadingPanel : ContentView
{
    public ErrorLoadingPanel()
    {
		InitializeComponent();
	}
}

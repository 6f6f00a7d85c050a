/*
 * A ContentView subclass whose content is built from compiled XAML when the constructor calls
 * InitializeComponent.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SeperatorItem : ContentView
	{
		public SeperatorItem ()
		{
			InitializeComponent ();
		}
	}
}

/*
 * Compiled-XAML ContentView code-behind whose constructor only loads the layout declared in
 * markup.
 */
namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SectionHeaderView : ContentView
{
	public SectionHeaderView()
	{
		InitializeComponent();
	}
}

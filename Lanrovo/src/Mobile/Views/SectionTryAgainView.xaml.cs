/*
 * Compiled-XAML Border subclass; its constructor only builds the layout declared in XAML.
 */
namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SectionTryAgainView : Border
{
	public SectionTryAgainView()
	{
		InitializeComponent();
	}
}

/*
 * Code-behind that only loads its XAML layout, which is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MovieRewardsCurrentBenefitsView : ContentView
{
	public MovieRewardsCurrentBenefitsView()
	{
		InitializeComponent();
	}
}

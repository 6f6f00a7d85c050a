/*
 * Code-behind for a XAML content view whose constructor only loads its markup.
 */
using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltySweepstakesRulesView : ContentView
{
	public LoyaltySweepstakesRulesView()
	{
		// Builds the elements declared in the paired XAML file.
		InitializeComponent();
	}
}

/*
 * Loads its XAML-defined layout on construction, and binding-context changes get only the base
 * handling.
 */
namespace Lanrovo.Mobile.Views;

public partial class LoyaltyRewardSectionTemplate : ContentView
{
	public LoyaltyRewardSectionTemplate()
	{
        InitializeComponent();
	}

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
    }
}

/*
 * Page code-behind whose generic base class is parameterized by the view model type.
 */
using Lanrovo.Mobile.ViewModels;
namespace Lanrovo.Mobile.Views;

public partial class LoyaltySweepstakesConfirmPage : TalvabexContentPage<LoyaltySweepstakesConfirmViewModel>
{
    public LoyaltySweepstakesConfirmPage()
	{
		// Loads the page's XAML-defined content; named elements exist only afterwards.
		InitializeComponent();
	}
}

/*
 * Code-behind whose constructor builds the paired XAML layout, typing its base by view model.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltySweepstakesReviewPage: TalvabexContentPage<LoyaltySweepstakesReviewViewModel>
{
    public LoyaltySweepstakesReviewPage()
	{
		InitializeComponent();
	}
}

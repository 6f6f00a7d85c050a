/*
 * Page whose generic base carries the plan-change confirmation view model; construction only loads
 * its XAML layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class SubscriptionChangePlanConfirmationPage : TalvabexContentPage<SubscriptionChangePlanConfirmationViewModel>
{
	public SubscriptionChangePlanConfirmationPage()
	{
		InitializeComponent();
	}
}

/*
 * Code-behind that turns taps on plan elements into a selected-plan update on the page's view
 * model.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class SubscriptionChangePlanPage : TalvabexContentPage<SubscriptionChangePlanViewModel>
{
    public SubscriptionChangePlanPage()
    {
        InitializeComponent();
    }

    protected void OnPlanTapped(object sender, EventArgs e)
    {
        // Taps on elements bound to anything else are ignored.
        if (sender is View view && view.BindingContext is SubscriptionPlanViewModel plan)
        {
            ViewModel.SetSelectedPlan(plan);
        }
    }
}

/*
 * Code-behind for a reusable section view that passes a view-all tap to whichever of two view
 * models is bound.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public partial class TicketsForTodaySectionTemplate
    {
        public TicketsForTodaySectionTemplate()
		{
			InitializeComponent();
		}

        private void ViewAllTicketsTapped(object sender, EventArgs e)
        {
            // Any other binding context, including null, makes the tap do nothing; either command
            // runs with a null parameter.
            if (BindingContext is AccountDashboardViewModel accountVm)
            {
                accountVm.ShowYourTicketsCommand.Execute(null);
            }
            else if(BindingContext is SignedOutUserExpandedViewModel signedOutVm)
            {
                signedOutVm.ShowViewAllTicketsCommand.Execute(null);
            }
        }
	}
}

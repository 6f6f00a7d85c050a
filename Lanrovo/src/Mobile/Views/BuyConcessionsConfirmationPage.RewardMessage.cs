/*
 * Puts a fixed loyalty reward message and caption on the view model when the confirmation page is
 * constructed.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views
{
    public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<BuyConcessionsConfirmationViewModel>
    {
        public BuyConcessionsConfirmationPage()
        {
            // ViewModel is dereferenced directly here, so it must already exist when this
            // constructor body runs.
            ViewModel.LoyaltyResultMessage = new LoyaltyResultMessage()
            {
                Message = "You’ve earned a LightSpeed Ticket!",
                Caption = "Head to theaters on August 24!"
            };
        }
    }
}

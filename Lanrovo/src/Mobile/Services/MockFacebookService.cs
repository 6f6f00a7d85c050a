using Lanrovo.Mobile.Services.Facebook;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Services
{
    public class MockFaceBookService: IFacebook
    {
        public Task<bool> ActivateAppAsync()
        {
            return Task.FromResult(true);
        }

        public Task<bool> MovieViewedAsync(Movie movie)
        {
            return Task.FromResult(true);
        }

        public Task<bool> PurchaseCompletedAsync(TicketConfirmation confirmation)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Overload picked for concession confirmations; behaves the same as the ticket version.
        /// </summary>
        public Task<bool> PurchaseCompletedAsync(ConcessionConfirmation confirmation)
        {
            return Task.FromResult(true);
        }
    }
}

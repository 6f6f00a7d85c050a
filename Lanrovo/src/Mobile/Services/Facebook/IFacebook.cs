/*
 * Reports app activation, movie views and completed ticket or concession purchases to Facebook;
 * each call completes with a success flag.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services.Facebook
{
    public interface IFacebook
    {
        Task<bool> ActivateAppAsync();

        Task<bool> MovieViewedAsync(Movie movie);

        Task<bool> PurchaseCompletedAsync(TicketConfirmation confirmation);

        Task<bool> PurchaseCompletedAsync(ConcessionConfirmation confirmation);
    }
}

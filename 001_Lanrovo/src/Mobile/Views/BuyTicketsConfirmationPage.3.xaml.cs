using Lanrovo.Common.Models.TicketPurchase.Response;
using Lanrovo.Mobile.Controls;
using Lanrovo.Mobile.DataServices.Interfaces;
using Lanrovo.Mobile.Utils;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
}

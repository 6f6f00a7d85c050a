using System.Web;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
    {
    }
}

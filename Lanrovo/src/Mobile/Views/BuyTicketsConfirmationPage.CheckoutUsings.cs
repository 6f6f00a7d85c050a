using Application = Microsoft.Maui.Controls.Application;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using System.Net.Http;
using Newtonsoft.Json;
using Lanrovo.Mobile.Services;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Maui.Extensions;
using static Lanrovo.Mobile.ApiModel.CheckoutResponseModel;
using System.Resources;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    [XamlFilePath("Views\\BuyTickets\\BuyTicketsConfirmationPage.xaml")]
    public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
    {
    }
}

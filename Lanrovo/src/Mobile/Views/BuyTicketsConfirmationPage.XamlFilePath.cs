using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    /// <summary>
    /// Represents the page that displays the confirmation of a ticket purchase.
    /// </summary>
    /// <seealso cref="Lanrovo.Mobile.Views.TalvabexContentPage{Lanrovo.Mobile.ViewModels.BuyTicketsConfirmationViewModel}" />
    [XamlFilePath("Views\\BuyTickets\\BuyTicketsConfirmationPage.xaml")]
    public partial class BuyTicketsConfirmationPage : TalvabexContentPage<ViewModels.BuyTicketsConfirmationViewModel>
    {
    }
}

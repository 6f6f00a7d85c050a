/*
 * Page typed on LoyaltyTicketConfirmViewModel through its base class; the constructor only loads
 * its XAML.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;

public partial class LoyaltyTicketConfirmPage : TalvabexContentPage<LoyaltyTicketConfirmViewModel>
{
    public LoyaltyTicketConfirmPage()
	{
		InitializeComponent();
    }
}

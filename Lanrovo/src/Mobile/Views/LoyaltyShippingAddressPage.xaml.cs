/*
 * Builds the page's XAML controls, then registers its scroll view for entry scrolling.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltyShippingAddressPage : TalvabexEntryPage<LoyaltyShippingAddressViewModel>
{
    public LoyaltyShippingAddressPage()
    {
        InitializeComponent();
     
        // Must follow InitializeComponent, which creates MainScroll.
        SetupEntryScrolling(MainScroll, 10d);

    }

}

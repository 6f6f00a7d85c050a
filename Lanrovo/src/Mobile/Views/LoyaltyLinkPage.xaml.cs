/*
 * Code-behind for the loyalty link page; it only loads its XAML.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltyLinkPage : TalvabexContentPage<LoyaltyLinkViewModel>
{
    public LoyaltyLinkPage()
    {
        InitializeComponent();
    }
}

using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// A redeemed online-code reward: its code, as a QR code when the reward asks for one, and the
/// copy and email actions otherwise.
/// </summary>
public partial class LoyaltyOnlineCodePage : TalvabexContentPage<LoyaltyOnlineCodeViewModel>
{
    public LoyaltyOnlineCodePage()
    {
        InitializeComponent();
    }
}

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The member's loyalty badges, a web page at the LoyaltyBadgesURL setting shown in the app's
/// web view; the signed-in member's security headers come from the base.
/// </summary>
public class LoyaltyBadgesViewModel : TalvabexWebViewModel, ICloseOnSignOut
{
    public LoyaltyBadgesViewModel()
    {
        Title = "Badges";
        var theme = App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2;
        WebViewUrl = $"{MobileApp.Instance.Settings.LoyaltyBadgesURL}?theme={theme}";
        AutoTrackTealiumPageView = true;
    }
}

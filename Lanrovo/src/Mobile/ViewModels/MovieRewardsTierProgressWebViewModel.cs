namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The tier progress details web page (TierProgressWebViewURL setting), opened on the tickets (1)
/// or visits (2) lane.
/// </summary>
public class MovieRewardsTierProgressWebViewModel : TalvabexWebViewModel<MovieRewardsTierProgressWebViewModel.Parameters>, ICloseOnSignOut
{
    public MovieRewardsTierProgressWebViewModel()
    {
        Title = "Tier Progress";
    }

    public override void Prepare(Parameters parameters)
    {
        var tab = parameters?.SelectedTab == 2 ? 2 : 1;
        var theme = App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2;
        WebViewUrl = $"{MobileApp.Instance.Settings.TierProgressWebViewURL}?tab={tab}&theme={theme}";
    }

    public class Parameters
    {
        public int SelectedTab { get; set; } = 1;
    }
}

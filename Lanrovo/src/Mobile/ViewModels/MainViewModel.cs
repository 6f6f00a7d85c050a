using System.Collections.Concurrent;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The view model of the tabbed main page. A link or sign-in request that arrives before the main
/// page exists is parked in the static pending fields and followed once the tabs are built.
/// </summary>
public class MainViewModel : TalvabexViewModel
{
    public static bool HasPendingNavigation { get; set; }
    public static string PendingNavigationUrl { get; set; }
    public static ConcurrentDictionary<string, string> PendingNavigationParameters { get; } = new ConcurrentDictionary<string, string>();

    /// <summary>
    /// Reports the theme the app started with.
    /// </summary>
    public void TrackThemeAction()
    {
        try
        {
            Analytics?.MeasureEvent(AnalyticsCategory.Theme, new Dictionary<string, string>
            {
                { AnalyticsActions.ThemeLoaded, App.Current.SelectedThemeCaption }
            }, false);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// Follows the parked request once: the sign-in page (with the reason to show) or a unified
    /// link. The pending fields are cleared first, so a failing request is not repeated.
    /// </summary>
    public async Task ProcessPendingNavigation()
    {
        if (!HasPendingNavigation)
        {
            return;
        }

        var url = PendingNavigationUrl;
        PendingNavigationParameters.TryGetValue("SignInDescription", out var signInDescription);
        HasPendingNavigation = false;
        PendingNavigationUrl = null;
        PendingNavigationParameters.Clear();

        try
        {
            if (url == nameof(SignInViewModel))
            {
                await Navigate<SignInViewModel, SignInViewModel.Parameter>(new SignInViewModel.Parameter { SignInDescription = signInDescription ?? string.Empty });
            }
            else if (!string.IsNullOrWhiteSpace(url))
            {
                await Navigate(url);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
}

/*
 * Shows the app and OS versions and the device's public address, with a button to clear the
 * service cache and, in non-release builds, a file browser and a trace-file switch. Initialize
 * runs the base setup, records the screen view, copies the stored trace flag into
 * IsTraceFilesEnabled and then awaits the address lookup, so the page shows "Loading..." until
 * that request ends. Each version getter catches its own failure, logs it and shows "Unknown", so
 * a bad value never breaks the binding.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The app's version and build, the OS version and the device's public address, with the
/// service cache reset; test builds also offer the file browser and the trace file switch.
/// </summary>
public partial class AboutAppViewModel : TalvabexViewModel
{
    /// <summary>
    /// Starts as "Loading..." and is then replaced by the trimmed response body, or by
    /// "Unavailable" when no URL is configured or the request fails.
    /// </summary>
    [ObservableProperty]
    string publicIPAddress = "Loading...";

    /// <summary>
    /// Copied from the EnableTraceFiles preference in Initialize and written back by
    /// ToggleTraceFiles, so the switch and the stored value stay the same.
    /// </summary>
    [ObservableProperty]
    bool isTraceFilesEnabled;

    public string AppVersionLabel => "App Version";
    public string OsVersionLabel => "OS Version";
    public string ServiceCacheButtonText => "Clear Service Cache";
    public string IsolatedFilesButtonText => "Isolated Files";

    /// <summary>
    /// The version with its build number, e.g. "4.2.0 (17)".
    /// </summary>
    public string AppVersion
    {
        get
        {
            try
            {
                var appInfo = MobileApp.Instance.AppInfo;
                return $"{appInfo.AppVersionDisplay} ({appInfo.Build})";
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                return "Unknown";
            }
        }
    }

    public string OsVersion
    {
        get
        {
            try
            {
                return MobileApp.Instance.AppInfo.OsVersion;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                return "Unknown";
            }
        }
    }

    /// <summary>
    /// A missing AppEnvironment makes the comparison null == false, which is false, so the build
    /// counts as a release build and the test-only buttons stay hidden.
    /// </summary>
    bool IsTestBuild => MobileApp.Instance.AppEnvironment?.IsReleaseMode == false;
    public bool ShowIsolatedFilesButton => IsTestBuild;
    public bool ShowTraceFilesToggle => IsTestBuild;

    public AboutAppViewModel()
    {
        Title = "About App";
        AutoTrackTealiumPageView = true;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics?.MeasureScreen(AnalyticsScreenNames.AboutApp);
        IsTraceFilesEnabled = Settings.EnableTraceFiles;
        await LoadPublicIPAddress();
    }

    /// <summary>
    /// Asks the address the PublicIPAddressUrl setting names; without one it stays unavailable.
    /// </summary>
    async Task LoadPublicIPAddress()
    {
        var url = MobileApp.Instance.Settings.PublicIPAddressUrl;
        if (string.IsNullOrWhiteSpace(url))
        {
            PublicIPAddress = "Unavailable";
            return;
        }
        try
        {
            // Initialize awaits this lookup, so the five-second timeout caps how long the page can
            // wait; a timeout throws and falls into the catch below like any other failure.
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
            PublicIPAddress = (await client.GetStringAsync(url)).Trim();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.TraceWarn(nameof(AboutAppViewModel), "Public IP address lookup failed: " + ex.Message);
            PublicIPAddress = "Unavailable";
        }
    }

    [RelayCommand]
    async Task ClearServiceCache()
    {
        // With no cache instance there is nothing to call, so the member gets an alert instead of
        // a null reference; otherwise the alert waits until CleanupAsync(true) has finished.
        if (ServiceClientCache.Instance == null)
        {
            ShowAlert(Title, "There is no service cache to clear.");
            return;
        }
        await ServiceClientCache.Instance.CleanupAsync(true);
        ShowAlert(Title, "The service cache has been cleared.");
    }

    [RelayCommand]
    Task IsolatedFiles()
        => Navigate<TestFileManagerViewModel, TestFileManagerViewModel.Parameters>(new TestFileManagerViewModel.Parameters());

    [RelayCommand]
    void ToggleTraceFiles(bool enabled)
    {
        // Settings.EnableTraceFiles only reads this preference, so the switch writes it here.
        Preferences.Set(nameof(Settings.EnableTraceFiles), enabled);
        IsTraceFilesEnabled = enabled;
    }
}

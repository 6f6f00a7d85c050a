/*
 * Decides when to ask the user to rate the app and shows the prompt. It keeps launch, purchase and
 * redemption counters plus the date of the last prompt in a small JSON file. Init must run first:
 * it restores the saved counters and records the current and latest known app versions, which
 * AppLaunched and the launch threshold rely on. Each purchase or redemption bumps its counter.
 * Once that counter, the launch count and the 90-day gap since the last prompt are all met, it
 * calls RateApp; otherwise it only saves. RateApp uses the subclass's native prompt on iOS and a
 * popup leading to the store elsewhere, reporting each stage to analytics.
 */
using System;
using System.Threading.Tasks;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Views;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Devices;
using Newtonsoft.Json;
using Plugin.Maui.AppRating;

namespace Lanrovo.Mobile.Services;

public abstract class RatingMgr : IRatingMgr
{
    private IMobileAnalytics _analytics;
    const string DataDir = "data";
    const string RatingDataFilename = "ratingdata.json";

    private const int MinLaunches = 2;
    private const int MinPurchases = 2;
    private const int MinRedemptions = 1;
    private const int DaysToWaitBetweenRatings = 90;
    private const int DelaySecondsForRating = 2;

    private IFileHandler _fileHandler;

    private IPopupService _popupService;

    /// <summary>
    /// Starts as empty counters so the manager works without a saved file; RestoreState replaces it
    /// and never leaves it null.
    /// </summary>
    RatingMgrData _data = new RatingMgrData();

    public RatingMgr(IMobileAnalytics analytics, IFileHandler fileHandler)
    {
        _analytics = analytics;
        _fileHandler = fileHandler;

        _popupService = ServiceHelper.GetService<IPopupService>();
    }

    public void Init(string appVersion, string latestAppVersion)
    {
        RestoreState();
        AppVersion = appVersion;
        LatestAppVersion = latestAppVersion;
    }

    public string AppVersion { get; protected set; }

    public string LatestAppVersion { get; protected set; }

    public string LastLaunchAppVersion => _data.LastLaunchedAppVersion;

    public int Launches => _data.Launches;

    public int Purchases => _data.Purchases;

    public int Redemptions => _data.Redemptions;

    public DateTime? LastRatingPrompt => _data.LastRatingPrompt;

    /// <summary>
    /// Null until a prompt has been shown; a prompt on day 0 gives day 90 as the next possible
    /// date.
    /// </summary>
    public DateTime? NextPossbileRatingPrompt => LastRatingPrompt?.AddDays(DaysToWaitBetweenRatings);

    public bool MinPurchasesReached => (_data != null && _data.Purchases >= MinPurchases);

    public bool MinRedemptionsReached => (_data != null && _data.Redemptions >= MinRedemptions);

    public bool MinLaunchesReached => GetMinLaunchesReached();

    protected virtual bool GetMinLaunchesReached()
    {
        // Beyond two launches, both version strings must be known, because AppLaunched only counts
        // launches when it can compare them.
        return (_data != null && _data.Launches >= MinLaunches && !string.IsNullOrWhiteSpace(AppVersion) && !string.IsNullOrWhiteSpace(LatestAppVersion));
    }

    public bool MinDurationReached => GetMinDurationReached();

    protected virtual bool GetMinDurationReached()
    {
        if (_data == null)
        {
            return false;
        }
        else
        {
            if (_data.LastRatingPrompt == null)
            {
                // No prompt recorded yet, so the waiting period places no limit.
                return true;
            }
            else
            {
                // The prompt date plus 90 days must be on or before today: a prompt 89 days ago
                // gives false, one 90 days ago gives true.
                return _data.LastRatingPrompt.Value.AddDays(DaysToWaitBetweenRatings) <= DateTime.Now.Date;
            }
        }
    }

    public bool RunningLatestVersion => false;

    public void ResetData()
    {
        _data = new RatingMgrData();
        SaveSate();
    }

    public virtual void AppLaunched()
    {
        // CompareAsVersion looks only at major and minor numbers and returns null if either string
        // is blank, in which case nothing is counted or saved.
        int? latestVersionCompare = AppVersion.CompareAsVersion(LatestAppVersion);

        if (latestVersionCompare.HasValue)
        {
            if (latestVersionCompare.Value >= 0)
            {
                // we're running the latest version
                var versionCompare = AppVersion.CompareAsVersion(_data.LastLaunchedAppVersion);
                // A blank last-launched version also counts as the same version. For example, 2.3
                // after 2.3 adds one, 2.4 after 2.3 restarts at 1, and 2.3.1 after 2.3.0 compares
                // equal and adds one.
                if (!versionCompare.HasValue || versionCompare.Value == 0)
                {
                    // either we can't compare, or the version is the same as the last launch version
                    _data.Launches++;
                }
                else
                {
                    // the version is different so this is the first launch recorded for this version
                    _data.Launches = 1;
                }
            }
            else
            {
                // we're running an older version that Apple may not accept for a rating
                _data.Launches = 0;
            }

            // in either case save the launched version
            _data.LastLaunchedAppVersion = AppVersion;

            // Reached only when the versions could be compared, so a blank version leaves the file
            // untouched.
            SaveSate();
        }
    }

    public async Task PurchaseComplete()
    {
        // Incremented before the threshold check, so the purchase that brings the count to two can
        // itself trigger the prompt.
        _data.Purchases++;

        if (MinPurchasesReached && MinLaunchesReached && MinDurationReached)
        {
            // RateApp saves state itself, so the increment is persisted together with the new
            // prompt date.
            await RateApp("Purchase Complete");
        }
        else
        {
            SaveSate();
        }
    }

    public async Task RedemptionComplete()
    {
        _data.Redemptions++;

        // One redemption meets the minimum, so the launch and duration checks decide in practice.
        if (MinRedemptionsReached && MinLaunchesReached && MinDurationReached)
        {
            await RateApp("Redemption Complete");
        }
        else
        {
            SaveSate();
        }
    }

    public async Task RateApp(string triggerName)
    {
        try
        {
            // The prompt date is stored and saved before anything is shown, so the 90-day wait
            // starts even if the popup fails or is dismissed.
            _data.LastRatingPrompt = DateTime.Now.Date;
            SaveSate();

            // Waits two seconds before prompting.
            await Task.Delay(DelaySecondsForRating * 1000);

            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                // native IOS rating prompt
                DoAppRating(triggerName);
            }
            else
            {
                // The request event is sent before the popup appears; acceptance or decline is
                // reported only after the user answers.
                SignalRatingRequested(triggerName);

                // show custom popup that allows us to open google play
                var page = App.Current.NavigationService.ActivePage;
                var popup = new RatingPopupPage();
                
                object result = await page.ShowPopupAsync(popup);
                // Any non-bool result, including null, records neither acceptance nor decline.
                if (result is bool)
                {
                    bool rate = (bool)result;
                    if (rate)
                    {
                        // send the user to the store to rate our app
                        var appRating = ServiceHelper.GetService<IAppRating>();
                        // Opens the store listing identified by this app's package name.
                        await appRating.PerformRatingOnStoreAsync(Microsoft.Maui.ApplicationModel.AppInfo.Current.PackageName, "", "");
                        SignalRatingRequestAccepted(triggerName);
                    }
                    else
                    {
                        SignalRatingRequestDeclined(triggerName);
                    }
                }  
            } 
        }
        catch (Exception ex)
        {
            // Prompt failures are logged and swallowed, so the triggering purchase or redemption
            // is unaffected; the prompt date saved above still stands.
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// Implemented per platform; RateApp calls it only on iOS, after the delay.
    /// </summary>
    public abstract void DoAppRating(string triggerName = null);

    /// <summary>
    /// Each signal method sends a "Rating" event whose single key names the stage and whose value
    /// is the trigger, e.g. {"Rating Requested": "Purchase Complete"}.
    /// </summary>
    protected void SignalRatingRequested(string triggerName)
    {
        var data = new Dictionary<string, string>();
        data.Add("Rating Requested", triggerName);
        this._analytics.MeasureEvent("Rating", data);
    }

    protected void SignalRatingRequestAccepted(string triggerName)
    {
        var data = new Dictionary<string, string>();
        data.Add("Rating Request Accepted", triggerName);
        this._analytics.MeasureEvent("Rating", data);
    }

    protected void SignalRatingRequestDeclined(string triggerName)
    {
        var data = new Dictionary<string, string>();
        data.Add("Rating Request Declined", triggerName);
        this._analytics.MeasureEvent("Rating", data);
    }

    protected virtual void SaveSate()
    {
        try
        {
            // The whole data object is serialised and the previous file overwritten each time.
            string json = JsonConvert.SerializeObject(_data);
            _fileHandler.WriteAllText(DataDir, RatingDataFilename, json);
        }
        catch (Exception ex)
        {
            // Save failures are wrapped and logged but not rethrown, so counters stay in memory
            // and the next successful save persists them.
            var exception = new RatingMgrException("Error saving RatingMgr data.", ex);
            MobileApp.Instance.LogException(exception);
        }
    }

    protected virtual void RestoreState()
    {
        try
        {
            // Without a saved file the current counters stay as they are.
            if (_fileHandler.FileExists(DataDir, RatingDataFilename))
            {
                string json = _fileHandler.ReadAllText(DataDir, RatingDataFilename);
                var data = JsonConvert.DeserializeObject<RatingMgrData>(json);
                _data = data;
            }
        }
        catch (Exception ex)
        {
            var exception = new RatingMgrException("Error restoring RatingMgr data.", ex);
            MobileApp.Instance.LogException(exception);
        }
        // Keeps _data non-null after restoring, e.g. when the file holds the JSON text null, so
        // later members can read it directly.
        if (_data == null)
        {
            _data = new RatingMgrData();
        }
    }

    /// <summary>
    /// Everything persisted between runs; property names are the JSON keys, so renaming one
    /// restores it as its default value.
    /// </summary>
    public class RatingMgrData
    {
        public string LastLaunchedAppVersion { get; set; }

        public int Launches { get; set; }

        public int Purchases { get; set; }

        public int Redemptions { get; set; }

        public DateTime? LastRatingPrompt { get; set; }
    }
}

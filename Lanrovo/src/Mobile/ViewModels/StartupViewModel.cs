using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Authentication;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SkiaSharp.Extended.UI.Controls;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using Tealium;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Runs the launch sequence: connectivity, settings refresh, version check, consent, silent
    /// sign-in, agreements, then flash cards or the main page.
    /// </summary>
    public class StartupViewModel : TalvabexViewModel<StartupViewModel.Parameter>
    {
        public class Parameter
        {
            public bool Restarting { get; set; }
        }

        /// <summary>
        /// Set by Prepare; when true, a successful startup is tracked as a reconnect after offline
        /// mode.
        /// </summary>
        private bool _restarting;
        /// <summary>
        /// Upgrades that cross from below this version to it or later force a logout of saved
        /// tokens.
        /// </summary>
        private Version _firstMauiAppVersion = new Version(4, 0, 0);
        private Version _lastAppLaunchedVersion;
        private Version _currentAppVersion;
        private IRatingMgr _ratingMgr;
        private IDataPrivacyMgr _dataPrivacyMgr;

        public StartupViewModel(IRatingMgr ratingMgr, IDataPrivacyMgr dataPrivacyMgr)
        {
            _ratingMgr = ratingMgr;
            _dataPrivacyMgr = dataPrivacyMgr;
        }

        public override void Prepare(Parameter parameter)
        {
            _restarting = parameter.Restarting;
        }

        public override async Task Initialize()
        {
            Console.WriteLine("***StartupViewModel Initialize Invoked***");
            await base.Initialize();
            await DoStartup();
        }

        public async Task DoStartup()
        {
            Console.WriteLine("***StartupViewModel DoStartup Invoked***");
            try
            {
                // Runs before anything reads secure storage, so a fresh install never sees stale
                // tokens.
                if (Settings.FirstLaunch)
                {
                    // Because iOS will keep secure storage values in Keychain, even when app is deleted, lets clear secure storage on a fresh install.
                    try
                    {
                        SecureStorage.RemoveAll();
                    }
                    catch (Exception ex)
                    {
                        MobileApp.Instance.LogException(ex);
                    }
                }
                
                //Set the base service address used by the ApiClients.
                Lanrovo.Web.Umbraco.Mobile.ApiClients.HttpServiceClient.GlobalServiceAddress = MobileApp.Instance.AppEnvironment.BaseServiceUrl;

                // Check to see if app is offline or not... 
                if (Connectivity.NetworkAccess == NetworkAccess.None || Connectivity.NetworkAccess == NetworkAccess.Local)
                {
                    //App is technically offline, Local means it only reaches the local network, but cannot reach the internet...
                    //If this technically offline, we want to change to offline mode, track NoInternet and toss an exception to skip over mode online methods.
                    MobileApp.Instance.Mode = MobileAppMode.Offline;
                    var offlineEx = new Exception("Internet Error - No Internet Detected");
                    offlineEx.Source = "StartupViewModel.DoStartup()";
                    MobileApp.Instance.LogException(offlineEx);
                    TrackOfflineAction(AnalyticsActions.NoInternet);

                    //Delay is necessary to track the no network event to Tealium before ending the app.
                    await Task.Delay(10);
                    // Thrown into the general catch below, which logs it again and opens the main
                    // page in offline mode.
                    throw offlineEx;
                }
                
                //This is success so we are in online mode - set it before try, then if exception return back to Offline.
                //Offline was the default to respect rules around Cache, i.e. Offline mode should be NoCache.
                try
                {
                    // Online is set before the refresh so the refresh uses online cache rules; a
                    // failure drops back to Offline but startup continues.
                    MobileApp.Instance.Mode = MobileAppMode.Online;

                    await MobileApp.Instance.RefreshSettings();
                }
                catch (Exception ex)
                {
                    MobileApp.Instance.LogException(ex); 
                    MobileApp.Instance.Mode = MobileAppMode.Offline;
                }

                //Verify the App version.
                MobileApp.Instance.VerifyAppVersion();

                TealiumConfiguration.Init();
                // Must run before the version fields below, which read the rating manager's stored
                // versions.
                _ratingMgr.Init(MobileApp.Instance.AppInfo.AppVersion, MobileApp.Instance.LatestAppVersion);

                // A missing last-launched version is treated as 0.0.0, so any real version counts
                // as an upgrade.
                _lastAppLaunchedVersion = new Version(_ratingMgr.LastLaunchAppVersion ?? "0.0.0");
                _currentAppVersion = new Version(_ratingMgr.AppVersion);

                // If consent is needed, the prompt invokes the completion handler later; otherwise
                // it is called directly here.
                var isAppTrackingTransparencyRequired = await this.IsAppTrackingTransparencyRequired(_dataPrivacyMgr, false, AppTrackingTransparencyCompletionHandler);
                if (!isAppTrackingTransparencyRequired)
                {
                    await AppTrackingTransparencyCompletionHandler();
                }
                
                //Run Tealium Data layer initialization.
                if (!TealiumService.TealiumDataLayerInitialized)
                {
                    await TealiumService.InitializeDataLayer(Expiry.Forever);
                }

                // Not awaited, so device registration runs alongside the rest of startup and logs
                // its own errors.
                RegisterMobileDevice();
                Housekeeping.Enabled = true;
                
                if (_restarting)
                {
                    TrackOfflineAction(AnalyticsActions.Reconnected);
                }
            }
            catch (AppVersionNotSupportedException)
            {
                // An unsupported version replaces the whole stack with the update page instead of
                // the main page.
                await SetMainPage<NewVersionViewModel>(true);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                // The dashboard is initialized before the main page is shown so the offline main
                // page has account data.
                await ServiceHelper.GetService<AccountDashboardViewModel>().Initialize();
                await SetMainPage<MainViewModel>(true);
            }
        }

        /// <summary>
        /// Sign-in comes before the agreement check, and flash cards or the main page follow only
        /// after agreements.
        /// </summary>
        public async Task AppTrackingTransparencyCompletionHandler()
        {
            await LoginSilently();
            await CheckForAgreement();
            await InitializeAldevikSDK();
        }

        private async Task InitializeAldevikSDK()
        {
            var aldevikSDKHelper = new AldevikSDKHelper();

            if (await aldevikSDKHelper.IsAldevikSDKEnabled())
            {
                aldevikSDKHelper.InitializeAldevikSDK();
            }
        }

        public async Task AgreementCompletionHandler()
        {
            await CheckForFlashcards();
        }

        public async Task LoginSilently()
        {
            // Offline skips sign-in entirely and leaves any saved token in place for a later
            // online launch.
            if (MobileApp.Instance.Mode == MobileAppMode.Offline)
            {
                // we always want to avoid calling networking operations while offline, 
                // Login silently involves auth tokens and such during authentication,
                // so all network calls should be avoided in offline scenarios.
            }
            else
            {
                try
                {
                    // this will assert if current token is valid & making sure account is logged in
                    if (Account.Instance.HasSavedToken)
                    {
                        // Force the user out of the logged-in state after upgrading to the MAUI app in order
                        // to provide a better user experience for re-authenticated users
                        if (ShouldForceLogout())
                        {
                            Account.Instance.Logout(true);
                            // Returns without a silent login, so the member must sign in again
                            // against the new endpoints.
                            return;
                        }

                        await Account.Instance.LoginSilentlyAsync();

                        if (Account.Instance.ShouldRefreshSignIn)
                        {
                            // The flag is reset first so the forced logout happens only once.
                            Account.Instance.ShouldRefreshSignIn = false;
                            Account.Instance.Logout(true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Account.Instance.Logout(true);

                    var signInDescription = "You must sign back in.";

                    // Auth errors are expected and are not logged; they only change the wording
                    // shown to the member.
                    if (ex is RestAuthException)
                    {
                        signInDescription = "You must sign back in due to a security change.";
                    }
                    else
                    {
                        MobileApp.Instance.LogException(ex);
                    }

                    // The sign-in page is queued for the main page to open only when online, since
                    // it cannot work offline.
                    if (MobileApp.Instance.Mode == MobileAppMode.Online)
                    {
                        MainViewModel.HasPendingNavigation = true;
                        MainViewModel.PendingNavigationUrl = nameof(SignInViewModel);
                        MainViewModel.PendingNavigationParameters.TryAdd("SignInDescription", signInDescription);
                    }
                }
            }
        }

        public async Task CheckForAgreement()
        {
            var isAgreementRequired = await this.IsAgreementRequired(false, AgreementCompletionHandler);
            if (!isAgreementRequired)
            {
                await CheckForFlashcards();
            }
        }

        public async Task CheckForFlashcards()
        {
            // Equal versions mean the current version was already recorded as launched, so no
            // cards are shown.
            bool firstBootCheck = _ratingMgr.AppVersion.CompareAsVersion(_ratingMgr.LastLaunchAppVersion) == 0;

            var lastAppLaunchedVersion = new Version(_ratingMgr.LastLaunchAppVersion ?? "0.0.0");
            var currentAppVersion = new Version(_ratingMgr.AppVersion);

            var flashCards = GenerateFlashCards();

            // If we are coming out of splash screen (bootup)
            if (firstBootCheck == false)
            {
                // and we are launching a new version (app-upgrade) OR this is the first launch (new-install)
                if (currentAppVersion > lastAppLaunchedVersion || Settings.FirstLaunch)
                {
                    // and we have some flash cards to show
                    if (flashCards.Count > 0)
                    {
                        // go to the Flash Card View
                        await SetMainPage<FlashCardsViewModel, FlashCardsViewModel.Parameter>(new FlashCardsViewModel.Parameter { FlashCardsToShow = flashCards }, false);
                        return;
                    }
                }
            }

            // otherwise don't show the Flash Card View - go somewhere else
            await SetMainPage<MainViewModel>(true);
        }

        private async Task RegisterMobileDevice()
        {
            try
            {
                var pushNotificationsAllowed = true;

                var pushNotificationHelper = ServiceHelper.GetService<IPushNotificationHelper>();
                if (pushNotificationHelper != null)
                {
                    pushNotificationsAllowed = await pushNotificationHelper.PushNotificationsAllowed();
                }

                // Not awaited; registration continues in the background.
                MobileApp.Instance.RegisterMobileDeviceAsync(pushNotificationsAllowed);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        private void TrackOfflineAction(string action)
        {
            try
            {
                // The action is both key and value, so one dictionary entry names the event.
                var analyticsEvent = new Dictionary<string, string>();
                analyticsEvent.Add(action, action);
                MobileApp.Instance.MobileAnalytics.MeasureEvent(AnalyticsCategory.OfflineMode, analyticsEvent, false);

                // Only the no-internet event goes to Tealium; a reconnect is measured only by
                // mobile analytics.
                if (action == AnalyticsActions.NoInternet)
                {
                    var analyticsDictionary = new Dictionary<string, object>();
                    TealiumService.TrackEvent("offline_mode", analyticsDictionary);
                }
            }
            catch
            {
                // ignore and do not send
            }
        }

        private bool IsNewInstall()
        {
            return Settings.FirstLaunch;
        }

        private bool IsAppUpgrade()
        {
            // because users can jump down multiple app version numbers (eg: 2.4.0 -> 2.1.0)
            // just check to see if the versions changed instead
            return _currentAppVersion > _lastAppLaunchedVersion;
        }

        /// Since the private API endpoint is deprecated for MAUI users, we use public API endpoints
        /// to validate the user's identity. This accounts for the scenario where legacy users
        /// authenticate to the private GetLedger endpoint to generate their auth token, and then later
        /// updating to the MAUI with the auth token cached. Forcing a logout here proactively causes
        /// the users to re-authenticate against the new public API endpoint.
        private bool ShouldForceLogout()
        {
            // Example: 3.9.0 to 4.0.0 gives true; 4.0.0 to 4.1.0 and 3.8.0 to 3.9.0 give false.
            return IsAppUpgrade() && _lastAppLaunchedVersion < _firstMauiAppVersion && _currentAppVersion >= _firstMauiAppVersion;
        }

        private List<FlashCardViewModel> GenerateFlashCards()
        {
            var allFlashCards = new List<FlashCardViewModel>
            {
                new FlashCardViewModel
                {
                    AnimationFileName = new SKFileLottieImageSource { File = "in_theatre_navigation.json" },
                    AnimationBackgroundColor = Color.FromArgb("#2FA1A2"),
                    ViewType = FlashCardViewType.NewInstallOnly,
                    AppUpgradeVersionDisplayed = new Version("3.2.0"),
                    FlashCardTitle = "Quick Access at the Theatre",
                    FlashCardMessage = "Everything you need at the theatre is now in one spot - your tickets, member QR code and more.",
                    CurrentAppVersion = _currentAppVersion.ToString()
                },
                new FlashCardViewModel
                {
                    AnimationFileName = new SKFileLottieImageSource { File = "watch_list.json" },
                    AnimationBackgroundColor = Color.FromArgb("#E15F5F"),
                    ViewType = FlashCardViewType.AppUpgradeOnly,
                    AppUpgradeVersionDisplayed = new Version("3.15.0"),
                    FlashCardTitle = "Follow Your Favorite Movies",
                    FlashCardMessage = "Add upcoming movies to your Watch List and get notified about the latest trailer drops, ticketing dates, special movie events.",
                    CurrentAppVersion = _currentAppVersion.ToString()
                },
                new FlashCardViewModel
                {
                    AnimationFileName = new SKFileLottieImageSource { File = "progress_bar.json" },
                    AnimationBackgroundColor = Color.FromArgb("#8171B3"),
                    ViewType = FlashCardViewType.AppUpgradeOnly,
                    AppUpgradeVersionDisplayed = new Version("3.15.0"),
                    FlashCardTitle = "Track Your Rewards Progress",
                    FlashCardMessage = "Easily see your Movie Rewards point balance and progress—and quickly redeem rewards.",
                    CurrentAppVersion = _currentAppVersion.ToString()
                },
                new FlashCardViewModel
                {
                    AnimationFileName = new SKFileLottieImageSource { File = "go_now_showtimes.json" },
                    AnimationBackgroundColor = Color.FromArgb("#3A92DA"),
                    ViewType = FlashCardViewType.AppUpgradeOnly,
                    AppUpgradeVersionDisplayed = new Version("3.15.0"),
                    FlashCardTitle = "Book and Go Now",
                    FlashCardMessage = "Quickly book tickets for movies starting soon at your favorite theatre, right from your Home screen.",
                    CurrentAppVersion = _currentAppVersion.ToString()
                },
                new FlashCardViewModel
                {
                    AnimationFileName = new SKFileLottieImageSource { File = "light_and_dark_theme.json" },
                    AnimationBackgroundColor = Color.FromArgb("#8171B3"),
                    ViewType = FlashCardViewType.NewInstallOnly,
                    AppUpgradeVersionDisplayed = new Version("3.2.0"),
                    FlashCardTitle = "Light and Dark Themes",
                    FlashCardMessage = "Prefer the classic dark theme? You can now switch between light and dark themes.",
                    CurrentAppVersion = _currentAppVersion.ToString()
                },
                new FlashCardViewModel
                {
                    AnimationFileName = new SKFileLottieImageSource { File = "cmr_card.json" },
                    AnimationBackgroundColor = Color.FromArgb("#EEB13D"),
                    ViewType = FlashCardViewType.NewInstallOnly,
                    AppUpgradeVersionDisplayed = new Version("3.2.0"),
                    FlashCardTitle = "Lanrovo Movie Rewards",
                    FlashCardMessage = "Get rewarded for seeing the movies you love! Become a Movie Fan or Movie Club member.",
                    CurrentAppVersion = _currentAppVersion.ToString()
                },
                new FlashCardViewModel
                {
                    AnimationFileName = new SKFileLottieImageSource { File = "favorite_theatre_card.json" },
                    AnimationBackgroundColor = Color.FromArgb("#2FA1A2"),
                    ViewType = FlashCardViewType.NewInstallOnly,
                    AppUpgradeVersionDisplayed = new Version("3.2.0"),
                    FlashCardTitle = "Favorite Theatres",
                    FlashCardMessage = "Save theatres to your favorites list for quicker access.",
                    CurrentAppVersion = _currentAppVersion.ToString()
                }
            };

            // A new install shows only install cards, whatever the version change.
            if (IsNewInstall())
            {
                var flashCardsToShow = allFlashCards.FindAll(flashCard =>
                    flashCard.ViewType == FlashCardViewType.NewInstallOnly ||
                    flashCard.ViewType == FlashCardViewType.NewInstallOrAppUpgrade
                );

                return flashCardsToShow;
            }
            else if (IsAppUpgrade())
            {
                // Upgrade cards are also filtered against the last launched version, so each one
                // shows only for the relevant upgrade.
                var flashCardsToShow = allFlashCards
                    .FindAll(flashCard =>
                        flashCard.ViewType == FlashCardViewType.AppUpgradeOnly ||
                        flashCard.ViewType == FlashCardViewType.NewInstallOrAppUpgrade
                    ).FindAll(x => x.ShouldShowOnAppUpgrade(_lastAppLaunchedVersion));
                
                return flashCardsToShow;
            }

            // Reached only when neither install nor upgrade applies; CheckForFlashcards does not
            // show cards in that case.
            return allFlashCards;
        }
    }
}

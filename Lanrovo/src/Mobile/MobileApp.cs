/*
 * Holds app-wide state for the mobile client as a singleton built by Initialize: the active
 * service environment, the selected theater and date, the device id, location fixes and cached
 * tracking records, each kept as a small file in a data folder or through the data service. The
 * constructor hooks callbacks into HttpServiceClient for version checks, request headers,
 * breadcrumbs, performance traces and cache decisions. It then reloads the saved environment,
 * settings, theater, location and bulletin tracking before switching Mode to Online. Location
 * reads fall back from GPS to the selected theater to the last saved fix. Most failures are caught
 * and passed to LogException, which writes a log file outside release mode and reports to
 * analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Lanrovo.Framework.Enums;
using Lanrovo.Framework.Enums.Mobile;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;
using Lanrovo.Mobile;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Iterable;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.Maui.Devices;
using Newtonsoft.Json;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// The constructor is private, so the only instance comes from Initialize and is reached
    /// through Instance.
    /// </summary>
    public class MobileApp
    {
        #region Variables
        /// <summary>
        /// Folder names passed to the file handler: saved state goes to data, exception logs to
        /// logs, and trace output is aimed at traces.
        /// </summary>
        private const string _dataDir = "data";
        private const string _logDir = "logs";
        private const string _traceDir = "traces";

        /// <summary>
        /// File names inside the data folder. Most loaders delete their file when reading or
        /// parsing throws, so a corrupt file is dropped instead of failing every start;
        /// LoadDeviceId keeps its file.
        /// </summary>
        private const string SelectedTheaterFilename = "selectedtheater.json";
        private const string DeviceIdFilename = "deviceid.txt";
        private const string SavedLocationFilename = "savedlocation.json";
        private const string ConfigSettingsFilename = "savedsettings.json";
        private const string AppEnvironmentFilename = "appenvironment.json";
        private const string OmniSearchFilename = "omnisearch.json";
        /// <summary>
        /// Suffix of the per-exception files that LogException writes into the logs folder.
        /// </summary>
        private const string LogFileExtension = ".log";
        /// <summary>
        /// Data service cache key under which the whole bulletin dictionary is stored as one entry.
        /// </summary>
        private const string BulletinTrackingKey = "bulletintracking";

        public const string PrintTypeXD = "Lanrovo XD";
        public const string PrintTypeRealD3D = "RealD 3D";
        public const string PrintTypeAuroSound = "Auro Sound";        
        public const string PrintTypeDBOX = "D-BOX";
        public const string PrintTypeDBOXSomeSeats = "D-BOX Some Seats";
        public const string PrintTypeImmersiveCinema = "Immersive Cinema";
        public const string PrintTypeIMAX2D = "IMAX 2D";
        public const string PrintTypeIMAX3D = "IMAX 3D";
        public const string PrintTypeUltra3D = "Ultra 3D";
        public const string PrintTypeDolbyAtmos = "Dolby Atmos";
        public const string PrintTypCampLanrovo = "Camp Lanrovo";
        public const string PrintTypeLuxuryLoungers = "Luxury Lounger";
        public const string PrintTypeDigitalCinema = "Digital Cinema";
        public const string PrintType35mmFilm = "35mm Film";
        public const string PrintTypeVirtualReality = "Virtual Reality";
        public const string PrintTypeIMAX = "IMAX";
        public const string PrintTypeGlobalFilm = "Global Film";
        public const string PrintTypeOpenCaption = "Open Caption";
        public const string PrintTypeClosedCaption = "Closed Caption";

        public const string PrintTypeScreenX = "ScreenX";

        /// <summary>
        /// Backing field for AppEnvironment; LoadAppEnvironment assigns it directly, so startup
        /// loading skips the logout, theater discard and re-save done by the property setter.
        /// </summary>
        private AppEnvironment _appEnvironment;
        private readonly IFileHandler _fileHandler;
        private readonly ITalvabexTracer _tracer;
        private readonly IIterable _iterable;
        private readonly IPushNotificationHelper _pushNotificationHelper;

        /// <summary>
        /// Coordinates of the selected theater, set whenever a theater is chosen or loaded; they
        /// are second in line after GPS in GetLatitude and GetLongitude.
        /// </summary>
        private float? _selectionLat;
        private float? _selectionLon;
        /// <summary>
        /// Coordinates read back from the saved location file; they are the last fallback for
        /// Latitude and Longitude and the source registration uses when no GPS fix exists.
        /// </summary>
        private float? _savedLat;
        private float? _savedLon;
        private BasicTheater _selectedTheater;
        private string _deviceId;

        /// <summary>
        /// Bulletin tracking records keyed by bulletin Id, loaded from the data service at startup
        /// and written back whole after each update.
        /// </summary>
        private Dictionary<int, BulletinTracking> _bulletinTrackingDictionary;
        /// <summary>
        /// Hold the latest hot movie and calendar event records; an update only replaces one when
        /// the incoming Id matches the Id already held.
        /// </summary>
        private HotMovieTracking _hotMovieTracking;
        private CalendarEventTracking _calendarEventTracking;

        private IDataService _dataService;
        #endregion
        #region Properties
        public string LastSearchedZipCode { get; set; }

        public AppEnvironment AppEnvironment
        {
            get
            {
                return _appEnvironment;
            }
            set
            {
                // Only a switch between two known environments with different service URLs
                // triggers the reset; the first assignment, made while no environment is held,
                // just stores and saves.
                if(value != null && _appEnvironment != null && value.BaseServiceUrl != _appEnvironment.BaseServiceUrl)
                {
                    // Logout when switching environments.  This will refresh all saved member data for the new environment
                    // so that customer calls will not fail with a "Not a valid customer" error.
                    Account.Instance.Logout(true);

                    // Also, discard the selected theater so that the new environment will not have an invalid selected theater id.
                    DiscardSelectedTheater();
                }

                // The field is set before saving because SaveAppEnvironment writes the Name of the
                // field, not of the argument.
                _appEnvironment = value;
                SaveAppEnvironment();                
            }
        }

        public string BaseServiceUrl
        {
            get
            {
                // Returning an empty string here and in BaseWebUrl keeps AllAppBaseUrls from
                // failing when no environment is loaded.
                if (_appEnvironment == null)
                {
                    return string.Empty;
                }

                return _appEnvironment.BaseServiceUrl;
            }
        }

        public string BaseWebUrl
        {
            get
            {
                if (_appEnvironment == null)
                {
                    return string.Empty;
                }

                return _appEnvironment.BaseWebUrl;
            }
        }

        public List<string> AllAppBaseUrls
        {
            get
            {
                // Lists each base URL as is and with http swapped for https, four entries in all.
                // An https URL is unchanged by Replace and so appears twice; with no environment
                // all four are empty.
                return new List<string> { BaseServiceUrl, BaseServiceUrl.Replace("http://", "https://"), BaseWebUrl, BaseWebUrl.Replace("http://", "https://") };
            }
        }

        public Platform Platform
        {
            get
            {
                return AppInfo.Platform;
            }
        }

        public ITalvabexAppInfo AppInfo
        {
            get; private set;
        }

        public string LatestAppVersion
        {
            // Only iOS reads the iOS setting; every other platform gets the Android value.
            get { if (Platform == Platform.iOS) {return Settings.LatestIosAppVersion;} return Settings.LatestDroidAppVersion;}
        }

        public MobileSettings Settings { get; }
        public Dictionary<MobileGenericMessageKey, Lanrovo.Web.Umbraco.Mobile.ApiModels.Message> GenericMessages { get; protected set; }
        /// <summary>
        /// Starts Offline and is set to Online at the end of the constructor, once saved state has
        /// loaded.
        /// </summary>
        public MobileAppMode Mode { get; set; } = MobileAppMode.Offline;

        public float? GpsLatitude { get; private set; }
        public float? GpsLongitude { get; private set; }
        public event SelectedTheaterChangedHandler SelectedTheaterChanged;
        public event SelectedDateChangedHandler SelectedDateChanged;

        /// <summary>
        /// Both resolve through GetLatitude and GetLongitude on every read, so the source can
        /// change between calls as GPS, theater or saved values change.
        /// </summary>
        public float? Latitude { get { return GetLatitude(); } }
        public float? Longitude { get { return GetLongitude(); } }

        /// <summary>
        /// HasLocation counts any source, while HasGpsLocation counts only a live GPS fix.
        /// </summary>
        public bool HasLocation { get { return GetHasLocation(); } }

        public bool HasGpsLocation { get { return GetHasGpsLocation(); } }
        public bool HasSearchedLocation { get { return GetHadSearchLocation(); } }

        public MobileApp.LastSearchMode LastSearchedMode { get; set; }

        public BasicTheater SelectedTheater
        {
            get
            {
                return _selectedTheater;
            }
            set
            {
                // The setter skips SetSelectedTheater when the Id is unchanged, so assigning an
                // equal theater neither saves nor raises SelectedTheaterChanged; a silent change
                // has to call SetSelectedTheater directly.
                if (_selectedTheater?.Id != value.Id)
                {
                    SetSelectedTheater(value);
                }
            }
        }

        public bool SelectedTheaterConcessionsEnabled
        {
            get
            {
                return SelectedTheater != null && SelectedTheater.IsConcessionsEnabled;
            }
        }

        /// <summary>
        /// Holds only a date part, because SetSelectedDate strips the time before storing.
        /// </summary>
        private DateTime _selectedDate = DateTime.Today;
        public DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                SetSelectedDate(value);
            }
        }

        public string DeviceId
        {
            get
            {
                return GetDeviceId();
            }
            set
            {
                SetDeviceId(value);
            }
        }

        /// <summary>
        /// Resolves the id in three steps: the cached value, then the saved file, then a new GUID
        /// in the N format (32 hex digits without hyphens). A new GUID is saved at once, so later
        /// starts reuse it.
        /// </summary>
        private string GetDeviceId()
        {
            if (!String.IsNullOrEmpty(_deviceId))
            {
                return _deviceId;
            }

            LoadDeviceId();

            if (!String.IsNullOrEmpty(_deviceId))
            {
                return _deviceId;
            }

            _deviceId = Guid.NewGuid().ToString("N");
            SaveDeviceId();

            return _deviceId;
        }

        private string GetCurrentAppVersion()
        {
            return AppInfo.AppVersion;
        }

        private string GetCurrentOSVersion()
        {
            return AppInfo.OsVersion;
        }

        /// <summary>
        /// Writes through to the file right away so the assigned id survives restarts.
        /// </summary>
        private void SetDeviceId(string deviceId)
        {
            _deviceId = deviceId;
            SaveDeviceId();
        }

        public IMobileAnalytics MobileAnalytics { get; private set; }

        public IFirebasePerformance FirebasePerformance { get; private set; }

        /// <summary>
        /// Resolved from ServiceHelper on first access and cached afterwards; the bulletin load in
        /// the constructor already reads it.
        /// </summary>
        public IDataService DataService
        {
            get { return _dataService ?? (_dataService = Lanrovo.Mobile.Utilities.ServiceHelper.GetService<Lanrovo.Mobile.Services.IDataService>()); }
        }
        #endregion

        #region Singleton
        /// <summary>
        /// The file handler and folders are set up before any load or save, and the
        /// HttpServiceClient callbacks before any request. The environment is loaded before
        /// settings, theater, location and bulletin data, so a failure in those later loads can
        /// already be logged to a file outside release mode.
        /// </summary>
        private MobileApp(IFileHandler fileHandler, ITalvabexTracer tracer, ITalvabexAppInfo appInfo, IMobileAnalytics mobileAnalytics, IIterable iterable, IPushNotificationHelper pushNotificationHelper, IFirebasePerformance firebasePerformance)
        {
            //Init trace handlers
            _tracer = tracer;
            _fileHandler = fileHandler;
            // Called with true for the data, log and trace folders before anything reads or writes
            // them.
            _fileHandler.DirectoryExists(_dataDir, true);
            _fileHandler.DirectoryExists(_logDir, true);
            _fileHandler.DirectoryExists(_traceDir, true);
            _iterable = iterable;
            _pushNotificationHelper = pushNotificationHelper;

            //Load Mobile Settings
            Settings = new MobileSettings(tracer);
            // The tracking holders start out empty, so lookups have an object to work on even if
            // loading the cached data fails.
            _bulletinTrackingDictionary = new Dictionary<int, BulletinTracking>();
            _hotMovieTracking = new HotMovieTracking();
            _calendarEventTracking = new CalendarEventTracking();

            //Init plugin/framework stuff
            AppInfo = appInfo;
            MobileAnalytics = mobileAnalytics;
            FirebasePerformance = firebasePerformance;

            // Setup HttpServiceClient handlers
            HttpServiceClient.VerifyAppVersionHandler = new VerifyAppVersionHandler(HandleVerifyAppVersion);
            HttpServiceClient.GenerateAppInfoHeadersHandler = new GenerateAppInfoHeadersHandler(HandleGenerateAppInfoHeaders);
            HttpServiceClient.LeaveBreadcrumbHandler = new LeaveBreadcrumbHandler(HandleLeaveBreadcrumbForServiceClient);
            HttpServiceClient.FirebasePerformancebHandler = new FirebasePerformancebHandler(FirebasePerformanceServiceClient);
            HttpServiceClient.CheckCacheabilityHandler = new CheckCacheabilityHandler(HandleCheckCacheability);

            // _appEnvironment has no initializer, so on a new instance this is null and the saved
            // environment name is read back from disk.
            if (AppEnvironment == null)
            {
                LoadAppEnvironment();
            }

            LoadSettings();
            LoadSelectedTheater();
            LoadLocation();
            LoadBulletinTrackingData();
            Mode = MobileAppMode.Online;
        }

        /// <summary>
        /// Clears the dictionary and replaces it with the cached copy. A missing entry or a failed
        /// read leaves a new empty dictionary, so later code can treat it as non-null.
        /// </summary>
        private void LoadBulletinTrackingData()
        {
            try
            {
                _bulletinTrackingDictionary?.Clear();
                _bulletinTrackingDictionary = DataService.GetCache<Dictionary<int, BulletinTracking>>(BulletinTrackingKey);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }

            if (_bulletinTrackingDictionary == null)
            {
                _bulletinTrackingDictionary = new Dictionary<int, BulletinTracking>();
            }
        }

        private void SaveBulletinTrackingData(Dictionary<int, BulletinTracking> trackingDictionary)
        {
            try
            {
                // Two readings of DateTime.Now a year apart give a span of 365 or 366 days,
                // depending on whether a leap day falls in between.
                TimeSpan lifetime = DateTime.Now.AddYears(1) - DateTime.Now;
                DataService.SaveBulletinTrackingData(BulletinTrackingKey, trackingDictionary, lifetime);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        private void SaveHotMovieTrackingData(HotMovieTracking hotMovieItem)
        {
            try
            {
                // Same approach over one month, giving 28 to 31 days depending on the current
                // month. The entry is stored under a key built by CreateCompositeKey from the
                // movie Id and the HM- prefix.
                TimeSpan lifetime = DateTime.Now.AddMonths(1) - DateTime.Now;
                DataService.SaveHotMovieTrackingData(StringExtensions.CreateCompositeKey(hotMovieItem.Id, "HM-"), hotMovieItem, lifetime);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Reads only the in-memory dictionary, not the cache, and returns null when the id has no
        /// entry.
        /// </summary>
        public BulletinTracking GetBulletinTracking(int id)
        {
            try
            {
                if (_bulletinTrackingDictionary?.TryGetValue(id, out BulletinTracking tracking) == true)
                {
                    return tracking;
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }

            return null;
        }

        /// <summary>
        /// Looks up the cache with the id exactly as given and returns null on a miss or error.
        /// UpdateHotMovieTracking saves under a key made by CreateCompositeKey, so a hit needs the
        /// id passed here to equal that key.
        /// </summary>
        public HotMovieTracking GetHotMovieTracking(string id)
        {
            try
            {
                var movie = DataService.GetCache<HotMovieTracking>(id);
                if (movie != null)
                {
                    return movie;
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }

            return null;
        }

        /// <summary>
        /// Same pattern for calendar events, whose entries are saved under their own Id, so the
        /// plain event Id finds them.
        /// </summary>
        public CalendarEventTracking GetCalendarEventTracking(string id)
        {
            try
            {
                var calendarEvent = DataService.GetCache<CalendarEventTracking>(id);
                if (calendarEvent != null)
                {
                    return calendarEvent;
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }

            return null;
        }

        /// <summary>
        /// Inserts or replaces the record by Id, then persists the whole dictionary, so each update
        /// rewrites every tracked bulletin; a null record is ignored.
        /// </summary>
        public void UpdateBulletinTracking(BulletinTracking tracking)
        {
            try
            {
                if (_bulletinTrackingDictionary != null && tracking != null)
                {
                    if (_bulletinTrackingDictionary.ContainsKey(tracking.Id))
                    {
                        _bulletinTrackingDictionary[tracking.Id] = tracking;
                    }
                    else
                    {
                        _bulletinTrackingDictionary.Add(tracking.Id, tracking);
                    }

                    SaveBulletinTrackingData(_bulletinTrackingDictionary);
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// The held record is swapped only when the Ids match, but the cache is written either way,
        /// so records for other movies are still saved.
        /// </summary>
        public void UpdateHotMovieTracking(HotMovieTracking tracking)
        {
            try
            {
                if (_hotMovieTracking.Id == tracking.Id)
                {
                    _hotMovieTracking = tracking;
                }

                SaveHotMovieTrackingData(tracking);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        public void UpdateCalendarEventTracking(CalendarEventTracking tracking)
        {
            try
            {
                if (_calendarEventTracking.Id == tracking.Id)
                {
                    _calendarEventTracking = tracking;
                }

                SaveCalendarAppTrackingData(tracking);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// The cache lifetime runs until the event's StartTime; for an event that has already
        /// started the span is negative and is passed on as is.
        /// </summary>
        private void SaveCalendarAppTrackingData(CalendarEventTracking calendarAppItem)
        {
            try
            {
                TimeSpan lifetime = calendarAppItem.StartTime - DateTime.Now;
                DataService.SaveCache(calendarAppItem.Id, calendarAppItem, lifetime);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Null until Initialize runs; a second Initialize call builds a new instance and replaces
        /// this one.
        /// </summary>
        public static MobileApp Instance { get; private set; }

        public static void Initialize(IFileHandler fileHandler, ITalvabexTracer tracer, ITalvabexAppInfo appInfo, IMobileAnalytics mobileAnalytics, IIterable iterable, IPushNotificationHelper pushNotificationHelper, IFirebasePerformance firebasePerformance)
        {
            Instance = new MobileApp(fileHandler, tracer, appInfo, mobileAnalytics, iterable, pushNotificationHelper, firebasePerformance);
        }
        #endregion

        #region MainMethods
        /// <summary>
        /// Push setup runs first. A missing or stale token asks the push helper to enable
        /// notifications; otherwise the current token is registered through _iterable for the
        /// signed-in customer. Server registration follows only when
        /// EnableMobileRegistrationServiceCalls is on.
        /// </summary>
        public async Task RegisterMobileDeviceAsync(bool enablePushNotifications)
        {
            if (enablePushNotifications)
            {
                if (Instance.ShouldRenewTalvabexPushToken())
                {
                    _pushNotificationHelper?.EnablePushNotificationsForDevice();
                }
                else
                {
                    _iterable?.RegisterDeviceAsync(Account.Instance.Customer, Lanrovo.Mobile.Settings.TalvabexPushToken);
                }
            }

            try
            {
                if (Settings.EnableMobileRegistrationServiceCalls)
                {
                    IMobileClient mobileClient = ServiceHelper.GetService<IMobileClient>();
                    // Coordinates prefer the live GPS fix and fall back to the saved location
                    // file, skipping the selected theater's position.
                    MobileRegistration registration = new MobileRegistration()
                    {
                        DeviceId = DeviceId,
                        CustomerId = Account.Instance.Customer?.Id,
                        PlatformId = (int)this.Platform,
                        PnsToken = Lanrovo.Mobile.Settings.TalvabexPushToken,
                        Latitude = this.GpsLatitude ?? this.GetLastSavedLatitude(),
                        Longitude = this.GpsLongitude ?? this.GetLastSavedLongitude(),
                        EnablePushNotifications = enablePushNotifications,
                        AppVersionNumber = this.AppInfo != null ? this.AppInfo.AppVersion : string.Empty
                    };
                    await mobileClient.RegisterMobileDeviceAsync(registration);
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Does nothing without a push token. The signed-in customer's email, or an empty string
        /// when nobody is signed in, goes along with the token.
        /// </summary>
        public void DisableDeviceForPushNotifications()
        {
            string talvabexPushToken = Lanrovo.Mobile.Settings.TalvabexPushToken;
            if (string.IsNullOrEmpty(talvabexPushToken) == false)
            {
                string data = Account.Instance?.Customer?.Email ?? string.Empty;
                _iterable?.DisableDeviceAsync(talvabexPushToken, data);
            }
        }

        /// <summary>
        /// The _iterable registration runs regardless of EnableMobileRegistrationServiceCalls; only
        /// the server call is gated. A signed-out user sends a null customer id.
        /// </summary>
        public async Task UpdateMobileRegistrationUserAsync()
        {
            try
            {
                await _iterable.RegisterDeviceAsync(Account.Instance.Customer, Lanrovo.Mobile.Settings.TalvabexPushToken);

                if (Settings.EnableMobileRegistrationServiceCalls)
                {
                    int? customerId = Account.Instance.Customer?.Id ?? null;
                    await ServiceHelper.GetService<IMobileClient>().UpdateMobileRegistrationUserAsync(DeviceId, customerId);
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Null coordinates are accepted; ClearGpsLocation passes them to clear the registered
        /// location.
        /// </summary>
        public async Task UpdateMobileRegistrationLocationAsync(float? latitude, float? longitude)
        {
            try
            {
                if (Settings.EnableMobileRegistrationServiceCalls)
                {
                    await ServiceHelper.GetService<IMobileClient>().UpdateMobileRegistrationLocationAsync(DeviceId, latitude, longitude);
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        public async Task UpdateMobileRegistrationDeviceSettingsAsync(bool enablePushNotifications, string appVersion)
        {
            try
            {
                if (Settings.EnableMobileRegistrationServiceCalls)
                {
                    await ServiceHelper.GetService<IMobileClient>().UpdateMobileRegistrationDeviceSettingsAsync(DeviceId, (int)Platform, enablePushNotifications, appVersion);
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// True when no token is stored or the stored one is older than PushTokenExpirationMinutes.
        /// Example: with 60 minutes configured and a token set 90 minutes ago, 90 &gt; 60 gives
        /// true.
        /// </summary>
        public bool ShouldRenewTalvabexPushToken()
        {
            return string.IsNullOrEmpty(Lanrovo.Mobile.Settings.TalvabexPushToken) || (DateTime.Now - Lanrovo.Mobile.Settings.LastTimeTalvabexPushTokenSet) > TimeSpan.FromMinutes(Settings.PushTokenExpirationMinutes);
        }

        /// <summary>
        /// Locks on this instance so the theater, the selection coordinates and the saved file
        /// change together; a null theater is ignored. SelectedTheaterChanged handlers run while
        /// the lock is held, and silent suppresses only the event, not the save.
        /// </summary>
        public void SetSelectedTheater(BasicTheater theater, bool silent = false)
        {
            lock (this)
            {
                if (theater != null)
                {
                    _selectedTheater = theater;
                    SetSelectionLocation(theater.Latitude, theater.Longitude);
                    SaveSelectedTheater();

                    if (SelectedTheaterChanged != null && !silent)
                    {
                        var args = new SelectedTheaterChangedArgs()
                        {
                            SelectedTheater = theater
                        };
                        SelectedTheaterChanged.Invoke(this, args);
                    }
                }
            }
        }

        private void SaveSelectedTheater()
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(_selectedTheater);
                _fileHandler.WriteAllText(_dataDir, SelectedTheaterFilename, jsonString);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Clears the selection in memory and on disk without raising SelectedTheaterChanged; the
        /// selection coordinates stay as they were.
        /// </summary>
        private void DiscardSelectedTheater()
        {
            try
            {
                _selectedTheater = null;
                _fileHandler.DeleteFile(_dataDir, SelectedTheaterFilename);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Compares by date only. Example: assigning 9:00 and then 18:00 on the same day raises
        /// SelectedDateChanged at most once.
        /// </summary>
        private void SetSelectedDate(DateTime value)
        {
            if (_selectedDate != value.Date)
            {
                _selectedDate = value.Date;

                if (SelectedDateChanged != null)
                {
                    SelectedDateChanged.Invoke(this, new SelectedDateChangedArgs() { SelectedDate = _selectedDate });
                }
            }
        }

        /// <summary>
        /// Persists only the environment Name; LoadAppEnvironment maps it back through
        /// AppEnvironments.Items.
        /// </summary>
        private void SaveAppEnvironment()
        {
            if (_fileHandler != null)
            {
                try
                {
                    _fileHandler.WriteAllText(_dataDir, AppEnvironmentFilename, _appEnvironment.Name);
                }
                catch (Exception exception)
                {
                    LogException(exception);
                }
            }
        }

        /// <summary>
        /// A saved name that matches no entry leaves the field null, so BaseServiceUrl and
        /// BaseWebUrl return empty strings; a read failure deletes the file.
        /// </summary>
        private void LoadAppEnvironment()
        {
            try
            {
                if (_fileHandler.FileExists(_dataDir, AppEnvironmentFilename))
                {
                    var appEnvironmentName = _fileHandler.ReadAllText(_dataDir, AppEnvironmentFilename);
                    _appEnvironment = (from x in AppEnvironments.Items where x.Name == appEnvironmentName select x).FirstOrDefault();
                }
            }
            catch (Exception exception)
            {
                _fileHandler.DeleteFile(_dataDir, AppEnvironmentFilename);
                LogException(exception);
            }
        }

        /// <summary>
        /// A read failure here keeps the file, and GetDeviceId then generates a new id and saves it
        /// in its place.
        /// </summary>
        private void LoadDeviceId()
        {
            try
            {
                if (_fileHandler.FileExists(_dataDir, DeviceIdFilename))
                {
                    _deviceId = _fileHandler.ReadAllText(_dataDir, DeviceIdFilename);

                    // An empty file makes the check false; GetDeviceId then creates a new id.
                    if (!String.IsNullOrEmpty(_deviceId))
                    {
                        TraceDebug(nameof(MobileApp), "LoadDeviceId: DeviceId is {DeviceId}");
                    }
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Restores the theater without raising SelectedTheaterChanged. Entries saved without
        /// TheaterImages get an empty list and are written back, then the selection coordinates are
        /// set. Invalid JSON deletes the file.
        /// </summary>
        private void LoadSelectedTheater()
        {
            try
            {
                if (_fileHandler.FileExists(_dataDir, SelectedTheaterFilename))
                {
                    var jsonString = _fileHandler.ReadAllText(_dataDir, SelectedTheaterFilename);

                    _selectedTheater = Newtonsoft.Json.JsonConvert.DeserializeObject<BasicTheater>(jsonString);

                    if (_selectedTheater != null && _selectedTheater.TheaterImages == null)
                    {
                        // Fix up old data
                        _selectedTheater.TheaterImages = new List<TheaterImage>();
                        SaveSelectedTheater();
                    }

                    if (SelectedTheater != null)
                    {
                        SetSelectionLocation(SelectedTheater.Latitude, SelectedTheater.Longitude);
                    }
                }
            }
            catch (Exception exception)
            {
                _fileHandler.DeleteFile(_dataDir, SelectedTheaterFilename);
                LogException(exception);
            }
        }

        private bool GetHasLocation()
        {
            if (Latitude != null && Longitude != null)
            {
                return true;
            }

            return false;
        }

        private bool GetHasGpsLocation()
        {
            if (GpsLatitude != null && GpsLongitude != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when coordinates from any source exist or a zip code has been searched;
        /// GetHasLocation already covers GPS because Latitude checks it first.
        /// </summary>
        public bool GetHadSearchLocation()
        {
            if (GetHasLocation () || GetHasGpsLocation() || !string.IsNullOrEmpty(this.LastSearchedZipCode))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the second-priority source read by GetLatitude and GetLongitude; it is not saved to
        /// disk.
        /// </summary>
        public void SetSelectionLocation(float lat, float lon)
        {
            _selectionLat = lat;
            _selectionLon = lon;
        }

        public void SetGpsLocation(float lat, float lon)
        {
            //We don't have to do anything if the values are the same.
            lock (this)
            {
                // Every change is stored and saved, but the registration service is told only on
                // the first fix or on a move of more than 5 miles from the stored fix. Example: a
                // new fix 3 miles from the stored one updates memory and disk but sends nothing.
                if (lat != GpsLatitude || lon != GpsLongitude)
                {
                    //If the values are only slightly different, we don't need to send an update.
                    if (GpsLatitude == null ||
                        GpsLongitude == null ||
                        MobileApp.DistanceInMiles(lat, lon, GpsLatitude.Value, GpsLongitude.Value) > 5.0)
                    {
                        //Notify that the location has been updated.
                        UpdateMobileRegistrationLocationAsync(lat, lon);
                    }

                    GpsLatitude = lat;
                    GpsLongitude = lon;
                    SaveLocation();
                }
            }
        }

        /// <summary>
        /// Clears the GPS fix and the saved file, then sends null coordinates. The _savedLat and
        /// _savedLon values already in memory stay set, so Latitude can still fall back to them.
        /// </summary>
        public async Task ClearGpsLocation()
        {
            try
            {
                GpsLatitude = null;
                GpsLongitude = null;
                _fileHandler.DeleteFile(_dataDir, SavedLocationFilename);
                await UpdateMobileRegistrationLocationAsync(null, null);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }
        #endregion
        private void SaveDeviceId()
        {
            try
            {
                _fileHandler.WriteAllText(_dataDir, DeviceIdFilename, _deviceId);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Shape of the saved location JSON; only GPS fixes are written in it.
        /// </summary>
        private class Location
        {
            public float Latitude { get; set; }
            public float Longitude { get; set; }
        }

        /// <summary>
        /// Writes only when both GPS values are present; theater selection coordinates are never
        /// saved here.
        /// </summary>
        private void SaveLocation()
        {
            try
            {
                if (GpsLatitude != null && GpsLongitude != null)
                {
                    Location location = new Location();
                    location.Latitude = this.GpsLatitude.Value;
                    location.Longitude = this.GpsLongitude.Value;
                    var jsonString = JsonConvert.SerializeObject(location);
                    _fileHandler.WriteAllText(_dataDir, SavedLocationFilename, jsonString);
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Fills only the saved coordinates, not the GPS fields, so a restored location counts for
        /// HasLocation but not for HasGpsLocation.
        /// </summary>
        private void LoadLocation()
        {
            try
            {
                if (_fileHandler.FileExists(_dataDir, SavedLocationFilename))
                {
                    var jsonString = _fileHandler.ReadAllText(_dataDir, SavedLocationFilename);
                    Location location = Newtonsoft.Json.JsonConvert.DeserializeObject<Location>(jsonString);
                    _savedLat = location.Latitude;
                    _savedLon = location.Longitude;
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
                _fileHandler.DeleteFile(_dataDir, SavedLocationFilename);
            }
        }

        /// <summary>
        /// Priority order is GPS, then the selected theater, then the saved file; returns null when
        /// none is set. GetLongitude uses the same order.
        /// </summary>
        public float? GetLatitude()
        {
            if (GpsLatitude != null)
            {
                return GpsLatitude;
            }
            else if (_selectionLat != null)
            {
                return _selectionLat;
            }
            else if (_savedLat != null)
            {
                return _savedLat;
            }

            return null;
        }

        public float? GetLongitude()
        {
            if (GpsLongitude != null)
            {
                return GpsLongitude;
            }
            else if (_selectionLon != null)
            {
                return _selectionLon;
            }
            else if (_savedLon != null)
            {
                return _savedLon;
            }

            return null;
        }

        /// <summary>
        /// Tries the saved file again when no value is held, and returns null if the file is
        /// missing or unreadable.
        /// </summary>
        public float? GetLastSavedLatitude()
        {
            if (_savedLat == null)
            {
                //Load location from device if there is no current saved value.
                LoadLocation();
            }

            if (_savedLat == null)
            {
                return null;
            }

            return _savedLat;
        }

        public float? GetLastSavedLongitude()
        {
            if (_savedLon == null)
            {
                //Load location from device if there is no current saved value.
                LoadLocation();
            }

            if (_savedLon == null)
            {
                return null;
            }

            return _savedLon;
        }

        #region Settings
        /// <summary>
        /// Configuration failures propagate to the caller, while a failure fetching generic
        /// messages is only traced. The override address is applied to HttpServiceClient after both
        /// calls, so these two requests use the normal address.
        /// </summary>
        public async Task RefreshSettings()
        {
            TraceDebug(nameof(MobileApp), "Refreshing Settings...");
            IMobileClient mobileClient = ServiceHelper.GetService<IMobileClient>();
            mobileClient.CheckAppVersion = false; // If we check the app version inside this service call, the PreviousLatestIosAppVersion might not be set for older builds. Avoiding a possible deadlock.
            mobileClient.UseOverrideAddress = false; // If using the override address returns a 404, the app gets stuck in offline mode.
            var settingsResponse = await mobileClient.ConfigurationAsync((int)this.AppInfo.Platform);

            if (settingsResponse?.Data != null)
            {
                // Saved before being applied so the next start can restore these values in
                // LoadSettings without a network call.
                SaveSettings(settingsResponse.Data);
                Settings.Update(settingsResponse.Data);
            }

            // Get generic message data
            try
            {
                var messageResponse = await mobileClient.GetGenericMessages();
                if (messageResponse != null)
                {
                    GenericMessages = messageResponse.Data;
                }
            }
            catch (Exception exception)
            {
                TraceDebug($"*** Error getting Generic Messages ***", exception.Message);
            }

            HttpServiceClient.OverrideServiceAddress = Settings.OverrideServiceAddress;
        }

        private void SaveSettings(ConfigSettings settings)
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(settings);
                _fileHandler.WriteAllText(_dataDir, ConfigSettingsFilename, jsonString);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Applies settings from the last successful refresh at startup. A corrupt file is deleted,
        /// and Settings keeps whatever values it was constructed with.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                if (_fileHandler.FileExists(_dataDir, ConfigSettingsFilename))
                {
                    var jsonString = _fileHandler.ReadAllText(_dataDir, ConfigSettingsFilename);
                    ConfigSettings settings = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigSettings>(jsonString);
                    Settings.Update(settings);
                }
            }
            catch (Exception exception)
            {
                _fileHandler.DeleteFile(_dataDir, ConfigSettingsFilename);
                LogException(exception);
            }
        }
        #endregion
        /// <summary>
        /// Stores the raw search term as the whole file content, replacing the previous one.
        /// </summary>
        public void SaveOmniSearch(string searchTerm)
        {
            try
            {
                _fileHandler.WriteAllText(_dataDir, OmniSearchFilename, searchTerm);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Returns an empty string when nothing is saved or reading fails; a failed read also
        /// deletes the file.
        /// </summary>
        public string LoadOmniSearch()
        {
            string searchTerm = string.Empty;
            try
            {
                if (_fileHandler.FileExists(_dataDir, OmniSearchFilename))
                {
                    searchTerm = _fileHandler.ReadAllText(_dataDir, OmniSearchFilename);
                }
            }
            catch (Exception exception)
            {
                _fileHandler.DeleteFile(_dataDir, OmniSearchFilename);
                LogException(exception);
            }

            return searchTerm;
        }

        #region Logging
        /// <summary>
        /// Locks on the file handler so concurrent callers log one at a time. A log file is written
        /// only when an environment is set and is not in release mode, while analytics reporting
        /// happens whenever MobileAnalytics exists. Errors inside each block are swallowed, so a
        /// logging failure is not raised to the caller.
        /// </summary>
        public void LogException(Exception exception)
        {
            lock (_fileHandler)
            {
                if (AppEnvironment != null && AppEnvironment.IsReleaseMode == false)
                {
                    try
                    {
                        // One file per exception, named from the current time in the universal
                        // sortable pattern plus .log; a MobileException appends its key and value
                        // pairs after a blank line.
                        var filename = DateTime.Now.ToString("u") + LogFileExtension;
                        var fileContents = exception.ToString();

                        MobileException mobileException = exception as MobileException;
                        if (mobileException != null)
                        {
                            var additionalInfoAsString = string.Empty;
                            foreach (var keyValue in mobileException.GetAdditionalInfo())
                            {
                                additionalInfoAsString += keyValue.Key + " : " + keyValue.Value + Environment.NewLine;
                            }

                            fileContents += Environment.NewLine + Environment.NewLine + additionalInfoAsString;
                        }

                        _fileHandler.WriteAllText(_logDir, filename, fileContents);
                        TraceDebug(nameof(MobileApp), fileContents);
                    }
                    catch { }
                }

                if (MobileAnalytics != null)
                {
                    try
                    {
                        MobileException mobileException = exception as MobileException;
                        if (mobileException != null)
                        {
                            // A MobileException sends its additional info as properties; other
                            // exceptions are reported with none.
                            MobileAnalytics.ReportException(mobileException, mobileException.GetAdditionalInfo());
                        }
                        else
                        {
                            MobileAnalytics.ReportException(exception, null);
                        }
                    }
                    catch { }
                }
            }
        }
        #endregion
        public void CreateCustomTrace(string fullRequestUrl, bool start)
        {
            try
            {
                if (!string.IsNullOrEmpty(fullRequestUrl))
                {
                    // The lazy pattern captures everything up to and including the sixth slash, so
                    // the trace name drops the rest of the URL. Example: a/b/c/d/e/f/g gives
                    // a/b/c/d/e/f/. A URL with fewer than six slashes does not match, so neither
                    // start nor stop happens.
                    System.Text.RegularExpressions.Regex rx = new Regex(@"((.*?/){6})");
                    System.Text.RegularExpressions.Match m = rx.Match(fullRequestUrl);

                    if (m.Success)
                    {
                        if (start)
                        {
                            Instance.FirebasePerformance.StartTrace(m.ToString());
                        }
                        else
                        {
                            // Stopping ignores the matched name and calls StopTrace without it.
                            Instance.FirebasePerformance.StopTrace();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Instance.LogException(ex);
            }
        }

        /// <summary>
        /// The event is sent only when BreadcrumbingLevel is at least the numeric level passed.
        /// With addTimestamp the caller's dictionary gains a Timestamp entry; if that key is
        /// already present, Add throws and the catch drops the event.
        /// </summary>
        public void LeaveBreadcrumb(BreadcrumbLevel level, string name, IDictionary<string, string> properties = null, bool addTimestamp = true)
        {
            try
            {
                if (Instance.Settings.BreadcrumbingLevel >= (int)level)
                {
                    if (addTimestamp)
                    {
                        if (properties == null)
                        {
                            properties = new Dictionary<string, string>();
                        }
                        properties.Add("Timestamp", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));
                    }
                    Analytics.TrackEvent(name, properties);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Uses the customer Id for both App Center and the analytics wrapper; a null customer
        /// leaves both unchanged.
        /// </summary>
        public void SetAnalyticsUser(BasicCustomer customer)
        {
            try
            {
                if (customer == null)
                {
                    return;
                }

                AppCenter.SetUserId(customer.Id.ToString());
                MobileAnalytics.SetUserId(customer.Id.ToString());
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Runs on the thread pool and deletes every file in the logs folder; an exception from the
        /// file handler faults the returned task.
        /// </summary>
        public Task CleanupLogsAsync()
        {
            return Task.Run(() =>
            {
                foreach (var filename in _fileHandler.GetFileNames(_logDir, "*.*"))
                {
                    _fileHandler.DeleteFile(_logDir, filename);
                }
            });
        }

        #region Location
        /// <summary>
        /// Applies the spherical law of cosines on a sphere with a radius of 3959 miles, with
        /// 57.29578 converting degrees to radians. The arc is computed as atan(sqrt(1 - c²) / c),
        /// which equals acos(c) for positive c. Example: two points one degree of latitude apart on
        /// one meridian give c = cos 1°, an angle of 0.017453 radians, about 69.1 miles.
        /// </summary>
        public static double DistanceInMiles(float lat1, float lon1, float lat2, float lon2)
        {
            return Math.Abs(
                (3959 * Math.Atan(Math.Sqrt(1 - Math.Pow(((
                    Math.Sin(lat1 / 57.29578f) *
                    Math.Sin(lat2 / 57.29578f)) + (
                    Math.Cos(lat1 / 57.29578f) *
                    Math.Cos(lat2 / 57.29578f) *
                    Math.Cos((Math.Abs(lon2 - lon1)) / 57.29578f))), 2)) / ((
                    Math.Sin(lat1 / 57.29578f) *
                    Math.Sin(lat2 / 57.29578f)) + (
                    Math.Cos(lat1 / 57.29578f) *
                    Math.Cos(lat2 / 57.29578f) *
                    Math.Cos((Math.Abs(lon2 - lon1)) / 57.29578f))))));

        }

        /// <summary>
        /// Returns -1 when there is no GPS fix, and DistanceString turns that into ?? Miles.
        /// </summary>
        public double DistanceFromGPSInMiles (float lat, float lon)
        {
            if (HasGpsLocation &&
                GpsLatitude != null &&
                GpsLongitude != null)
            {
                return DistanceInMiles(lat, lon, GpsLatitude.Value, GpsLongitude.Value);
            }

            return -1;
        }

        public string DistanceString(float lat, float lon)
        {
            double miles = DistanceFromGPSInMiles(lat, lon);
            return DistanceString(miles);
        }

        /// <summary>
        /// Examples: -1 gives ?? Miles, 0.4 gives &lt; 1 Mile, and 1234.56 gives 1,234.6 Miles;
        /// grouping and decimal marks follow the current culture.
        /// </summary>
        public string DistanceString(double distance)
        {
            string distanceString = string.Empty;
            if (distance < 0)
            {
                distanceString = "?? Miles";
            }
            else if (distance >= 0 && distance < 1)
            {
                distanceString = "< 1 Mile";
            }
            else
            {
                distanceString = string.Format(
                    "{0:#,##0.0} Miles",
                    distance);
            }

            return distanceString;
        }

        /// <summary>
        /// Sorts in place only when a GPS fix exists; otherwise the list keeps its order.
        /// </summary>
        public void SortTheatersByDistance (List<BasicTheater> theathers)
        {
            if (HasGpsLocation)
            {
                theathers.Sort(CompareTheaterDistance);
            }
        }

        public void SortPartialMatchesByCityState (List<CityStateLocation> partialMatches)
        {
            //Sorts a list by city first, then state.
            partialMatches.Sort((CityStateLocation x, CityStateLocation y) =>
               String.Compare(x.City.Trim(), y.City.Trim(), StringComparison.OrdinalIgnoreCase));
            // This second sort decides the final order: by state, then by city, both trimmed and
            // case-insensitive. Example: Austin TX, Dallas TX and Albany NY end up as Albany NY,
            // Austin TX, Dallas TX.
            partialMatches.Sort((CityStateLocation x, CityStateLocation y) =>
            {
                int result = String.Compare(x.State.Trim(), y.State.Trim(), StringComparison.OrdinalIgnoreCase);
                return result != 0 ? result : String.Compare(x.City.Trim(), y.City.Trim(), StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>
        /// Returns -1 when x is nearer, 0 when the distances differ by less than 0.0001 miles
        /// without x being nearer, and 1 otherwise; without a GPS fix every pair compares as 1.
        /// </summary>
        public int CompareTheaterDistance (BasicTheater x, BasicTheater y)
        {
            if (GpsLatitude != null && GpsLongitude != null)
            {
                double xDistance = DistanceInMiles(x.Latitude, x.Longitude, GpsLatitude.Value, GpsLongitude.Value);
                double yDistance = DistanceInMiles(y.Latitude, y.Longitude, GpsLatitude.Value, GpsLongitude.Value);

                double epsilon = 0.0001;

                if (xDistance < yDistance)
                {
                    return -1;
                }

                if (Math.Abs(xDistance - yDistance) < epsilon)
                {
                    return 0;
                }

                return 1;
            }

            return 1;
        }
        #endregion

        #region Misc
        /// <summary>
        /// DayOfWeek names come from the enum, so the three-letter prefix is English regardless of
        /// culture. Example: a Friday the 7th gives Fri, a newline, then 7.
        /// </summary>
        public static string GetDayLabelString(DateTime date)
        {
            return date.DayOfWeek.ToString().Substring(0, 3) + Environment.NewLine + date.Day.ToString();
        }

        /// <summary>
        /// The same weekday prefix, followed by month and day without leading zeros, joined by the
        /// current culture's date separator.
        /// </summary>
        public static string GetMonthLabelString(DateTime date)
        {
            return date.DayOfWeek.ToString().Substring(0, 3) + Environment.NewLine + date.ToString("M/d");
        }
        #endregion
        #region Tracing
        /// <summary>
        /// These forward to the tracer only when one was passed to Initialize.
        /// </summary>
        public void TraceDebug(string tag, string message)
        {
            if (_tracer != null)
            {
                _tracer.TraceDebug(tag, message);
            }
        }

        public void TraceWarn(string tag, string message)
        {
            if (_tracer != null)
            {
                _tracer.TraceWarn(tag, message);
            }
        }

        public void TraceError(string tag, string message)
        {
            if (_tracer != null)
            {
                _tracer.TraceError(tag, message);
            }
        }

        /// <summary>
        /// Traces the plain message when a tracer exists. When a filename is given and
        /// EnableTraceFiles is on, the message with an optional timestamp suffix also goes to
        /// AppendToFile for the traces folder.
        /// </summary>
        public void TraceInfo(string tag, string message, string filename = null, bool addTimestamp = true)
        {
            if (_tracer != null)
            {
                _tracer.TraceInfo(tag, message);
            }

            if (filename != null && Lanrovo.Mobile.Settings.EnableTraceFiles)
            {
                if (addTimestamp)
                {
                    message += $" | Timestamp={DateTime.Now:MM/dd/yyyy hh:mm:ss.fff}";
                }
                AppendToFile(_traceDir, filename, message);
            }
        }

        public void AppendToFile(string folder, string filename, string content)
        {
        }
        #endregion
        /// <summary>
        /// Versions compare numerically by component, so 5.10 counts as newer than 5.9, and 5.9
        /// counts as older than 5.9.0 because a missing build number ranks lower. A blank minimum
        /// allows any version; an unparsable string makes the Version constructor throw.
        /// </summary>
        private bool IsAppVersionSupported(string currentVersion, string minimumVersion)
        {
            if (string.IsNullOrWhiteSpace(minimumVersion))
            {
                // No minimum, then assume it is always a supported version
                return true;
            }

            Version appVersion = new Version(currentVersion);
            Version versionMin = new Version(minimumVersion);

            return appVersion.CompareTo(versionMin) >= 0;
        }

        /// <summary>
        /// Runs the same check that HttpServiceClient is given as a handler, with empty request
        /// details in any exception.
        /// </summary>
        public void VerifyAppVersion()
        {
            HandleVerifyAppVersion(string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Uses MAUI device info: true only on an iOS phone, false on tablets and on other
        /// platforms.
        /// </summary>
        public bool IsAppleWalletSupported
        {
            get
            {
                return DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Idiom == DeviceIdiom.Phone;
            }
        }

        /// <summary>
        /// Platforms other than iOS and Android get an empty minimum and so pass. The thrown
        /// exception carries the request details, the minimum and the current version.
        /// </summary>
        private void HandleVerifyAppVersion(string requestServer, string requestUrl, string method)
        {
            string os;
            switch (this.Platform)
            {
                case Platform.iOS:
                    os = Settings.MinimumIosAppVersion;
                    break;
                case Platform.Android:
                    os = Settings.MinimumDroidAppVersion;
                    break;
                default:
                    os = string.Empty;
                    break;
            }

            string currentVersion = GetCurrentAppVersion();
            if (!IsAppVersionSupported(currentVersion, os))
            {
                throw new AppVersionNotSupportedException(requestServer, requestUrl, method, os, currentVersion);
            }
        }

        /// <summary>
        /// Header names and values handed to HttpServiceClient through
        /// GenerateAppInfoHeadersHandler; reading DeviceId here can create and save a new id the
        /// first time.
        /// </summary>
        private Dictionary<string, string> HandleGenerateAppInfoHeaders()
        {
            return new Dictionary<string, string>
            {
                ["APP_VERSION"] = GetCurrentAppVersion(),
                ["APP_PLATFORM"] = Platform.ToString(),
                ["DEVICE_ID"] = DeviceId,
                ["OS_VERSION"] = GetCurrentOSVersion()
            };
        }

        /// <summary>
        /// Service client breadcrumbs use Level3, so they are sent only when BreadcrumbingLevel
        /// reaches that level's number.
        /// </summary>
        private void HandleLeaveBreadcrumbForServiceClient(string name, IDictionary<string, string> properties = null)
        {
            Instance.LeaveBreadcrumb(BreadcrumbLevel.Level3, name, properties);
        }

        private void FirebasePerformanceServiceClient(string fullRequestUrl ,bool start)
        {
            Instance.CreateCustomTrace(fullRequestUrl, start);
        }

        /// <summary>
        /// Maps a client or feature name to its caching switch in Settings; any other name returns
        /// false.
        /// </summary>
        private bool HandleCheckCacheability(string name)
        {
            switch (name)
            {
                case "CustomerClient":
                    return Settings.EnableCustomerClientCaching;
                case "LoyaltyClient":
                    return Settings.EnableLoyaltyClientCaching;
                case "SubscriptionsClient":
                    return Settings.EnableSubscriptionsClientCaching;
                case "EnableOptimizedCacheCalls":
                    return Settings.EnableOptimizedCacheCalls;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Last search mode for Omni-Search.  Not displayed anywhere it is just in the indexer for state in
        /// case the user navigates away and comes back so we can go directly back into the mode they were in.
        /// </summary>
        public enum LastSearchMode
        {
            GeoLocation = 0,
            ZipCode
        }
    }
}

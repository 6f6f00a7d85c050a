/*
 * Stands in for MAUI's device services with a single object. The host builds it over an app data
 * folder and calls Install, after which MAUI's static entry points and main-thread checks resolve
 * to it. Preferences and secure storage are two in-memory dictionaries, loaded from JSON files in
 * that folder on construction and rewritten whole after each change. Location is read from the
 * environment on every request, and app, device and display details are fixed values. Each
 * hand-off to another app only records and prints a line.
 */
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Maui.Devices.Sensors;

namespace Lanrovo.Host;

/// <summary>
/// The phone's device services that MAUI's platform-neutral build leaves unimplemented: an Android
/// phone with internet, its position from LANROVO_LOCATION ("latitude,longitude"; by default the
/// Chicago Loop, near the sample theatres), and app files, preferences and secure storage under the
/// app's data folder, so they outlast a restart as on a phone. What the app hands to other apps
/// (browser, maps, dialer, mail, share sheet, app store) is written out and kept in Opened.
/// </summary>
public sealed class Device : IAppInfo, IDeviceInfo, IFileSystem, IPreferences, IConnectivity, IDeviceDisplay, ISecureStorage, IGeolocation,
    IBrowser, IMap, IPhoneDialer, IEmail, IShare, ILauncher, IHapticFeedback
{
    /// <summary>
    /// Records each hand-off in order; a reader dequeues them to see what the app tried to open,
    /// and the concurrent queue lets calls from any thread add to it.
    /// </summary>
    public ConcurrentQueue<string> Opened { get; } = new();

    private readonly ConcurrentDictionary<string, string> _preferences;
    private readonly string _preferencesFile;
    private readonly ConcurrentDictionary<string, string> _secure;
    private readonly string _secureFile;

    /// <summary>
    /// CreateDirectory also creates the app data folder itself if it is missing, so later
    /// preference writes find their folder. It does nothing when both already exist.
    /// </summary>
    public Device(string appDataDirectory)
    {
        AppDataDirectory = appDataDirectory;
        CacheDirectory = Path.Combine(appDataDirectory, "cache");
        Directory.CreateDirectory(CacheDirectory);
        _preferencesFile = Path.Combine(appDataDirectory, "preferences.json");
        _preferences = Load(_preferencesFile);
        _secureFile = Path.Combine(appDataDirectory, "secure-storage.json");
        _secure = Load(_secureFile);
    }

    /// <summary>
    /// A missing file starts an empty store; a file that does not hold a JSON object of strings
    /// throws here, during construction.
    /// </summary>
    private static ConcurrentDictionary<string, string> Load(string file) => new(File.Exists(file)
        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
        : new Dictionary<string, string>());

    private static void Save(string file, ConcurrentDictionary<string, string> values)
    {
        // Locking on the dictionary keeps two saves of the same store from writing the file at
        // once. Each save writes every entry, not just the changed one.
        lock (values)
            File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(values));
    }

    /// <summary>
    /// Hands these services to MAUI's static entry points, as the platform's own build does; the
    /// main thread is the dispatcher's.
    /// </summary>
    public void Install(HostDispatcher dispatcher)
    {
        // Each MAUI class keeps a non-public static setter, named SetCurrent or SetDefault
        // depending on the class. A name that doesn't exist makes GetMethod return null and the
        // call throw.
        SetCurrent(typeof(AppInfo), "SetCurrent", this);
        SetCurrent(typeof(DeviceInfo), "SetCurrent", this);
        SetCurrent(typeof(FileSystem), "SetCurrent", this);
        SetCurrent(typeof(Connectivity), "SetCurrent", this);
        SetCurrent(typeof(DeviceDisplay), "SetCurrent", this);
        SetCurrent(typeof(Preferences), "SetDefault", this);
        SetCurrent(typeof(SecureStorage), "SetDefault", this);
        SetCurrent(typeof(Geolocation), "SetDefault", this);
        foreach (var type in new[] { typeof(Browser), typeof(Map), typeof(PhoneDialer), typeof(Email), typeof(Share), typeof(Launcher), typeof(HapticFeedback) })
            SetCurrent(type, "SetDefault", this);
        // MainThread asks the first delegate whether the caller is on the main thread, which here
        // means the dispatcher needs no dispatch. It sends work there through the second delegate.
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)
            .Invoke(null, new object[] { (Func<bool>)(() => !dispatcher.IsDispatchRequired), (Action<Action>)(action => dispatcher.Dispatch(action)) });
    }

    private static void SetCurrent(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { implementation });

    // App
    public string PackageName => "com.lanrovo.mobile";
    public string Name => "Lanrovo";
    public string VersionString => "1.0.0";
    public Version Version => new(1, 0, 0);
    public string BuildString => "1";
    public void ShowSettingsUI() => Console.WriteLine("[device] app settings opened");
    public AppTheme RequestedTheme { get; set; } = AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

    // Device
    public string Model => "Host";
    public string Manufacturer => "Lanrovo";
    /// <summary>
    /// Explicit because IAppInfo also has Name, VersionString and Version: the public members
    /// answer for the app, these for the device.
    /// </summary>
    string IDeviceInfo.Name => "Host phone";
    string IDeviceInfo.VersionString => "14";
    Version IDeviceInfo.Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;

    // Files
    public string CacheDirectory { get; }
    public string AppDataDirectory { get; }
    /// <summary>
    /// Throws directly rather than returning a faulted task, so the exception surfaces at the call
    /// before any await.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);

    // Preferences, kept as invariant text
    private static string Key(string key, string sharedName) => (sharedName ?? "") + "/" + key;
    /// <summary>
    /// Keys are stored as group plus "/" plus key, with a null group as empty: "token" becomes
    /// "/token", and in group "auth" it becomes "auth/token".
    /// </summary>
    public bool ContainsKey(string key, string sharedName = null) => _preferences.ContainsKey(Key(key, sharedName));
    public void Remove(string key, string sharedName = null)
    {
        _preferences.TryRemove(Key(key, sharedName), out _);
        Save();
    }
    public void Clear(string sharedName = null)
    {
        // Removes only keys of the given group, so Clear() with no group leaves named groups
        // untouched.
        foreach (var key in _preferences.Keys.Where(k => k.StartsWith((sharedName ?? "") + "/")))
            _preferences.TryRemove(key, out _);
        Save();
    }
    public void Set<T>(string key, T value, string sharedName = null)
    {
        // DateTime is stored in round-trip "o" form and other values as invariant text, so 1.5 is
        // saved as "1.5" under any culture. A null value is saved as an empty string.
        _preferences[Key(key, sharedName)] = value is DateTime date ? date.ToString("o") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        Save();
    }
    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        if (!_preferences.TryGetValue(Key(key, sharedName), out var text) || text == null)
            return defaultValue;
        // Nullable types are unwrapped so int? parses as int, and DateTime keeps its stored Kind.
        // Text that doesn't convert, including an empty string for a non-string type, throws.
        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        return (T)(type == typeof(DateTime)
            ? DateTime.Parse(text, null, System.Globalization.DateTimeStyles.RoundtripKind)
            : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture));
    }
    private void Save() => Save(_preferencesFile, _preferences);
    private void SaveSecure() => Save(_secureFile, _secure);

    // Network and display
    public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
    public NetworkAccess NetworkAccess => NetworkAccess.Internet;
    /// <summary>
    /// Handlers are discarded, since the network and display never change here.
    /// </summary>
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    public bool KeepScreenOn { get; set; }
    public DisplayInfo MainDisplayInfo => new(1080, 2400, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }

    // Secure storage
    public Task<string> GetAsync(string key) => Task.FromResult(_secure.TryGetValue(key, out var value) ? value : null);
    public Task SetAsync(string key, string value)
    {
        _secure[key] = value;
        SaveSecure();
        return Task.CompletedTask;
    }
    bool ISecureStorage.Remove(string key)
    {
        // The file is rewritten even when no key was removed; the result tells whether one
        // existed.
        bool removed = _secure.TryRemove(key, out _);
        SaveSecure();
        return removed;
    }
    public void RemoveAll()
    {
        _secure.Clear();
        SaveSecure();
    }

    // Location: the set position.
    private static Location Position()
    {
        // Read on every call, so changing the variable moves the device at once. A value without a
        // comma throws, parts after the second are ignored, and decimals use a dot.
        var parts = (Environment.GetEnvironmentVariable("LANROVO_LOCATION") ?? "41.8819,-87.6278").Split(',');
        return new Location(double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)) { Timestamp = DateTimeOffset.Now };
    }
    /// <summary>
    /// Last known and current position are the same point, stamped with the time of the call.
    /// </summary>
    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Position());
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Position());
    public bool IsListeningForeground => false;
    public bool IsEnabled => true;
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
    /// <summary>
    /// Continuous tracking isn't offered: it reports false and LocationChanged is never raised.
    /// </summary>
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(false);
    public void StopListeningForeground() { }

    // Other apps: the phone opens them; the host writes out what it would open.
    private Task<bool> Report(string what)
    {
        // Queued before printing, and the task reports success as if the other app opened.
        Opened.Enqueue(what);
        Console.WriteLine($"[device] {what}");
        return Task.FromResult(true);
    }
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Report($"browser: {uri}");
    public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options) => Report($"map: {latitude},{longitude} {options?.Name}");
    public Task OpenAsync(Placemark placemark, MapLaunchOptions options) => Report($"map: {placemark?.Thoroughfare}, {placemark?.Locality} {placemark?.PostalCode}");
    public Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options) => Report($"map: {latitude},{longitude} {options?.Name}");
    public Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options) => Report($"map: {placemark?.Thoroughfare}, {placemark?.Locality} {placemark?.PostalCode}");
    public bool IsSupported => true;
    public void Open(string number) => Report($"dialer: {number}");
    public bool IsComposeSupported => true;
    /// <summary>
    /// A null message gives an empty recipient list instead of failing.
    /// </summary>
    public Task ComposeAsync(EmailMessage message) => Report($"email: to {string.Join(",", message?.To ?? new())} subject {message?.Subject}");
    public Task RequestAsync(ShareTextRequest request) => Report($"share: {request.Title} {request.Text} {request.Uri}".TrimEnd());
    public Task RequestAsync(ShareFileRequest request) => Report($"share: {request.Title} {request.File?.FileName}");
    public Task RequestAsync(ShareMultipleFilesRequest request) => Report($"share: {request.Title} {request.Files?.Count} files");
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    /// <summary>
    /// OriginalString keeps the URI exactly as the app gave it, whereas the browser line uses the
    /// normalized ToString.
    /// </summary>
    public Task<bool> OpenAsync(Uri uri) => Report($"open: {uri.OriginalString}");
    public Task<bool> OpenAsync(OpenFileRequest request) => Report($"open: {request.File?.FullPath}");
    public Task<bool> TryOpenAsync(Uri uri) => Report($"open: {uri.OriginalString}");

    // The phone's vibration motor: the host has none.
    public void Perform(HapticFeedbackType type) { }
}

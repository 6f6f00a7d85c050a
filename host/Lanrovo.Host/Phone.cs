using Lanrovo.Mobile;
using Lanrovo.Mobile.Platforms;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Dispatching;

namespace Lanrovo.Host;

/// <summary>
/// Does the phone's part of a launch: the UI dispatcher, the device services, the app built by
/// MauiProgram, its window, and the lifecycle the platform raises so App.OnStart runs.
/// </summary>
public sealed class Phone : IPlatformApplication
{
    public MauiApp MauiApp { get; }
    public Application App { get; }
    public Window Window { get; }
    public Alerts Alerts { get; }
    public HostDispatcher Dispatcher { get; }
    public Device Device { get; }
    public IServiceProvider Services => MauiApp.Services;
    IApplication IPlatformApplication.Application => App;

    private Phone(HostDispatcher dispatcher, string appDataDirectory, Android.Content.Intent launchIntent)
    {
        Dispatcher = dispatcher;
        Device = new Device(appDataDirectory);
        Device.Install(dispatcher);
        DependencyService.Register<Microsoft.Maui.Controls.Internals.IFontNamedSizeService, FontSizes>();

        MauiApp = MauiProgram.CreateMauiApp();
        IPlatformApplication.Current = this;
        App = (Application)Services.GetRequiredService<IApplication>();
        Window = (Window)((IApplication)App).CreateWindow(new ActivationState(new MauiContext(Services)));
        var handler = new WindowPart();
        handler.SetMauiContext(new MauiContext(new WindowServices(Services, new AnimationManager(new FrameTicker(dispatcher)))));
        Window.Handler = handler;
        Alerts = Alerts.Attach(Window);
        // The platform creates the activity before the app's window comes up, and hands it the
        // intent it was launched with (a tapped notification's, say).
        Services.GetService<IMainActivity>();
        if (launchIntent != null)
            MainActivity.Instance.OnNewIntent(launchIntent);
        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
    }

    /// <summary>
    /// Launches the app on its UI thread. App files go to LANROVO_APP_DATA, or to a new temporary
    /// folder.
    /// </summary>
    public static Task<Phone> Start(string appDataDirectory = null, Android.Content.Intent launchIntent = null)
    {
        appDataDirectory ??= Environment.GetEnvironmentVariable("LANROVO_APP_DATA")
            ?? Directory.CreateTempSubdirectory("lanrovo-").FullName;
        // The app's isolated storage lives in its own data folder too, as on a phone.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", appDataDirectory);
        var dispatcher = new HostDispatcher();
        DispatcherProvider.SetCurrent(dispatcher);
        return dispatcher.Invoke(() => new Phone(dispatcher, appDataDirectory, launchIntent));
    }

    /// <summary>
    /// Switches the main tabs to tab n, as a tap on the tab bar does; a tap on the tab already
    /// shown is a reselect, as the phone's tab bar reports it.
    /// </summary>
    public void SelectTab(int n)
    {
        var tabs = Window.Page as TabbedPage ?? (Window.Page as NavigationPage)?.RootPage as TabbedPage;
        if (tabs.CurrentPage == tabs.Children[n] && tabs is Lanrovo.Mobile.Views.TalvabexTabbedNavPage nav)
            nav.SendPageReselected();
        else
            tabs.CurrentPage = tabs.Children[n];
    }

    /// <summary>
    /// A tapped notification's intent, carrying the push's title and message as its extras.
    /// </summary>
    public static Android.Content.Intent NotificationIntent(string title, string message)
    {
        var intent = new Android.Content.Intent(null, typeof(MainActivity));
        intent.PutExtra("alert_title", title);
        intent.PutExtra("message", message);
        return intent;
    }

    /// <summary>
    /// Delivers a push message to the app's messaging service, as Firebase does on a phone.
    /// </summary>
    public void Push(string title, string message)
    {
        var push = new Firebase.Messaging.RemoteMessage.Builder("host").AddData("alert_title", title).AddData("message", message).Build();
        new Lanrovo.Mobile.Platforms.TalvabexFirebaseMessagingService().OnMessageReceived(push);
    }

    /// <summary>
    /// Delivers an app link the way the phone does when a link to the app is opened.
    /// </summary>
    public void OpenLink(string url) => App.SendOnAppLinkRequestReceived(new Uri(url));

    /// <summary>
    /// Opens the app's test environment page, which its makers' own builds show before start-up
    /// and nothing in this build opens; from it come the other test screens.
    /// </summary>
    public Task OpenTestEnvironment() => ((Lanrovo.Mobile.App)App).NavigationService.Navigate<Lanrovo.Mobile.ViewModels.TestEnvironmentViewModel>();

    /// <summary>
    /// The page the person sees: the top modal page, else the root's current page.
    /// </summary>
    public Page CurrentPage
    {
        get
        {
            var root = Window.Page;
            var modal = root?.Navigation.ModalStack.LastOrDefault();
            return Visible(modal ?? root);
        }
    }

    private static Page Visible(Page page) => page switch
    {
        NavigationPage navigation => Visible(navigation.CurrentPage),
        TabbedPage tabs => Visible(tabs.CurrentPage),
        FlyoutPage flyout => Visible(flyout.Detail),
        _ => page
    };

    /// <summary>
    /// Goes back as the phone's back button does: the top page handles it (a navigation stack
    /// pops), else a modal page closes.
    /// </summary>
    public async Task GoBack()
    {
        var root = Window.Page;
        var modal = root.Navigation.ModalStack.LastOrDefault();
        if ((modal ?? root).SendBackButtonPressed())
            return;
        if (modal != null)
            await root.Navigation.PopModalAsync();
    }
}

/// <summary>
/// The phone's named font sizes, in device-independent units.
/// </summary>
public sealed class FontSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 12,
        NamedSize.Small or NamedSize.Caption => 14,
        NamedSize.Medium or NamedSize.Body => 17,
        NamedSize.Large or NamedSize.Subtitle => 22,
        NamedSize.Title => 28,
        NamedSize.Header => 34,
        _ => 16
    };
}

/// <summary>
/// The window's handler: it carries the window's services (the animation manager among them) to
/// the pages in the window, as the phone's window does.
/// </summary>
public sealed class WindowPart : Microsoft.Maui.Handlers.ElementHandler<IWindow, object>
{
    public WindowPart() : base(new PropertyMapper<IWindow, WindowPart>()) { }

    protected override object CreatePlatformElement() => new();
}

/// <summary>
/// The window's services: the app's, with the window's own animation manager.
/// </summary>
public sealed class WindowServices(IServiceProvider app, IAnimationManager animations) : IServiceProvider
{
    public object GetService(Type serviceType) => serviceType == typeof(IAnimationManager) ? animations : app.GetService(serviceType);
}

/// <summary>
/// The phone's frame clock: each frame of the running animations is run on the UI thread, as the
/// phone's display clock runs it.
/// </summary>
public sealed class FrameTicker : ITicker
{
    private readonly IDispatcherTimer _timer;

    public FrameTicker(HostDispatcher dispatcher)
    {
        _timer = dispatcher.CreateTimer();
        _timer.Tick += (_, _) => Fire?.Invoke();
    }

    public bool IsRunning => _timer.IsRunning;
    public bool SystemEnabled => true;
    public int MaxFps { get; set; } = 60;
    public Action Fire { get; set; }

    public void Start()
    {
        _timer.Interval = TimeSpan.FromMilliseconds(1000.0 / MaxFps);
        _timer.Start();
    }

    public void Stop() => _timer.Stop();
}

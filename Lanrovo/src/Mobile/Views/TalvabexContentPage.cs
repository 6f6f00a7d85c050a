using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Base of every screen. Its view model is its binding context; the page forwards OnAppearing to
/// it, adds the search and notification toolbar icons, and can hold the screen at full brightness.
/// </summary>
public class TalvabexContentPage : ContentPage, ITalvabexView
{
    private ToolbarItem _omniSearchItem;
    private ToolbarItem _notificationItem;
    private bool _hasUnviewedNotifications;

    /// <summary>
    /// Setting it sets BindingContext, binds Title to the view model when the page gives none,
    /// then calls OnViewModelSet.
    /// </summary>
    public ITalvabexViewModel ViewModel
    {
        get => BindingContext as ITalvabexViewModel;
        set
        {
            BindingContext = value;
            if (!IsSet(TitleProperty))
            {
                this.SetBinding(TitleProperty, nameof(ITalvabexViewModel.Title));
            }
            OnViewModelSet();
        }
    }

    /// <summary>
    /// Set before the page first appears to leave out the search icon.
    /// </summary>
    public bool HideOmniSearch { get; set; }

    /// <summary>
    /// Set before the page first appears to add the notifications icon.
    /// </summary>
    public bool ShowNotificationIcon { get; set; }

    /// <summary>
    /// When true the screen goes to full brightness while the page shows and returns to the
    /// earlier level when it goes.
    /// </summary>
    public bool SetScreenMaxBrightness { get; set; }

    protected IDeviceBrightnessService DeviceBrightnessService { get; }

    public TalvabexContentPage()
    {
        if (App.Current != null)
        {
            App.Current.SelectedThemeChanged += OnSelectedThemeChanged;
        }
    }

    public TalvabexContentPage(IDeviceBrightnessService deviceBrightnessService) : this()
    {
        DeviceBrightnessService = deviceBrightnessService;
    }

    protected virtual void OnViewModelSet() { }

    /// <summary>
    /// Called when the user picks another theme; pages pass it on to views that restyle.
    /// </summary>
    public virtual void ApplyTheme(AppTheme theme) { }

    /// <summary>
    /// Handler for pages that register for AppLifeCycleEventMessage themselves.
    /// </summary>
    protected virtual void OnAppLifeCycleEvent(object recipient, AppLifeCycleEventMessage message) { }

    /// <summary>
    /// Called when the page leaves navigation; overrides undo their subscriptions here.
    /// </summary>
    public virtual void Stop()
    {
        if (App.Current != null)
        {
            App.Current.SelectedThemeChanged -= OnSelectedThemeChanged;
        }
    }

    public void SetNotificationToolbarImage(bool hasUnviewedNotifications)
    {
        _hasUnviewedNotifications = hasUnviewedNotifications;
        if (_notificationItem != null && App.Current?.NamedResources != null)
        {
            var resources = App.Current.NamedResources;
            _notificationItem.SetAppTheme<ImageSource>(MenuItem.IconImageSourceProperty,
                hasUnviewedNotifications ? resources.notificationOn_1 : resources.notificationOff_1,
                hasUnviewedNotifications ? resources.notificationOn_2 : resources.notificationOff_2);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AddToolbarIcons();

        if (SetScreenMaxBrightness && DeviceBrightnessService != null)
        {
            DeviceBrightnessService.CacheBrightness();
            DeviceBrightnessService.SetMaxBrightness();
        }

        ViewModel?.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        if (SetScreenMaxBrightness)
        {
            DeviceBrightnessService?.RestoreBrightness();
        }
        base.OnDisappearing();
    }

    private void AddToolbarIcons()
    {
        var resources = App.Current?.NamedResources;
        if (!HideOmniSearch && _omniSearchItem == null)
        {
            _omniSearchItem = new ToolbarItem { Text = "Search", AutomationId = "OmniSearch" };
            _omniSearchItem.SetBinding(MenuItem.CommandProperty, nameof(ITalvabexViewModel.OmniSearchCommand));
            if (resources != null)
            {
                _omniSearchItem.SetAppTheme<ImageSource>(MenuItem.IconImageSourceProperty, resources.omniSearchImage_1, resources.omniSearchImage_2);
            }
            ToolbarItems.Add(_omniSearchItem);
        }

        if (ShowNotificationIcon && _notificationItem == null)
        {
            _notificationItem = new ToolbarItem { Text = "Notifications", AutomationId = "Notifications" };
            _notificationItem.SetBinding(MenuItem.CommandProperty, nameof(ITalvabexViewModel.NotificationsCommand));
            ToolbarItems.Add(_notificationItem);
            SetNotificationToolbarImage(_hasUnviewedNotifications);
        }
    }

    private void OnSelectedThemeChanged(object sender, AppTheme theme) => ApplyTheme(theme);
}

/// <summary>
/// Page typed by its view model. Pages built with their view model (or given it later through
/// ViewModel) bind to it; the view creator sets ViewModel after building the page.
/// </summary>
public class TalvabexContentPage<TViewModel> : TalvabexContentPage, ITalvabexView<TViewModel>
    where TViewModel : class, ITalvabexViewModel
{
    public new TViewModel ViewModel
    {
        get => base.ViewModel as TViewModel;
        set => base.ViewModel = value;
    }

    public TalvabexContentPage() { }

    public TalvabexContentPage(IDeviceBrightnessService deviceBrightnessService) : base(deviceBrightnessService) { }

    public TalvabexContentPage(TViewModel viewModel)
    {
        ViewModel = viewModel;
    }
}

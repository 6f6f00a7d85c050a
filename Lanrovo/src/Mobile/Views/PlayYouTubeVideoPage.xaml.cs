/*
 * Runs a video page that plays media and can offer a watch-list toggle in the toolbar. The
 * constructor allows full-sensor rotation when the player is enabled, subscribes to app lifecycle
 * messages and builds the watch-list icons. OnViewModelSet then hooks view model property changes
 * and adds the toggle only outside modal navigation when the watch list setting is on. Changes to
 * IsInWatchList swap the toggle's icon. Playback stops on navigating away, on Stop and on sleep,
 * and OnDisappearing returns the screen to portrait.
 */
using System.ComponentModel;
using Android.Content.PM;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.Views;
public partial class PlayYouTubeVideoPage : TalvabexContentPage<PlayYouTubeVideoViewModel>
{
    /// <summary>
    /// These give UI automation its ID for the toggle and screen readers its name and help text.
    /// </summary>
    const string WatchAutomationId = "Watch";
    const string FavoriteMovieName = "Favorite Movie";
    const string FavoriteMovieHelpText = "Add or Remove a movie from your watch list";

    private ToolbarItem _favMovieToolbarItem;
    private FileImageSource _watchListActiveImage;
    private FileImageSource _watchListInActiveImage;

    public PlayYouTubeVideoPage()
    {
        InitializeComponent();

        if (mediaElement.IsEnabled)
        {
            SetScreenOrientation();
        }

        HideOmniSearch =  MobileApp.Instance.Settings.WatchListActive;

        WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);
        // The icons are chosen once from the theme in effect now, so a later theme switch leaves
        // them as they are.
        InitializeWatchListImages();
    }

    private void InitializeWatchListImages()
    {
        // Initialize watch list images
        _watchListActiveImage = new FileImageSource
        {
            File = App.Current.RequestedTheme == AppTheme.Light ?
                    App.Current.NamedResources.watchListActiveImage_1 :
                    App.Current.NamedResources.watchListActiveImage_2
        };

        _watchListInActiveImage = new FileImageSource
        {
            File = App.Current.RequestedTheme == AppTheme.Light ?
                    App.Current.NamedResources.watchListDisabledImage_1 :
                    App.Current.NamedResources.watchListDisabledImage_2
        };
    }


    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();

        ViewModel.PropertyChanged += OnViewModelPropertyChanged;

        // In modal navigation, or with the watch list off, no toggle is created and
        // _favMovieToolbarItem stays null.
        if(!ViewModel.InModalNavigation && MobileApp.Instance.Settings.WatchListActive)
        {
            SetupToolbarItem();
        }
    }

    protected override void OnNavigatingFrom(NavigatingFromEventArgs args)
    {
        base.OnNavigatingFrom(args);

        if (mediaElement.IsEnabled)
        {
            StopMediaElement();
        }
    }

    public override void Stop()
    {
        base.Stop();

        CleanupResources();
    }

    private void CleanupResources()
    {
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;

        StopMediaElement();
        
        // This removes the lifecycle subscription made in the constructor, so sleep events no
        // longer reach this page after Stop.
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        // This undoes the full-sensor rotation that the constructor allowed.
        MainActivity.Instance?.RequestedOrientation = ScreenOrientation.Portrait;

    }

    private void SetScreenOrientation()
    {
        MainActivity.Instance?.RequestedOrientation = ScreenOrientation.FullSensor;

    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
    {
        if (eventArgs.PropertyName == nameof(ViewModel.IsInWatchList))
        {
            UpdateWatchListIcon();
        }
    }

    private void DisconnectMediaElementHandler()
    {
        try
        {
            // A failure while disconnecting is logged and not rethrown, so unloading the page goes
            // on.
            mediaElement?.Handler?.DisconnectHandler();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    private void StopMediaElement()
    {
        mediaElement?.Stop();
    }

    private void StartMediaElement()
    {
        mediaElement?.Play();
    }

    private void PlayYouTubeVideoPage_Unloaded(object sender, EventArgs e)
    {
        // The handler is disconnected only when the player is enabled and reports no state.
        if (mediaElement.CurrentState == MediaElementState.None && mediaElement.IsEnabled)
        {
            DisconnectMediaElementHandler();
        }
    }

    private void MediaElement_OnMediaOpened(object sender, EventArgs e)
    {
        StartMediaElement();
        // The busy flag is cleared only once media has opened and playback has been started.
        ViewModel.IsBusy = false;
    }

    #region Toolbar

    private void SetupToolbarItem()
    {
        // On the first call the field is null, so the check passes. On later calls it stops a
        // second toggle from being added.
        if (ToolbarItems.Contains(_favMovieToolbarItem) == false)
        {
            _favMovieToolbarItem = new ToolbarItem
            {
                IconImageSource = _watchListInActiveImage,
                Command = ViewModel.WatchListCommand,
                AutomationId = WatchAutomationId
            };

            AutomationProperties.SetIsInAccessibleTree(_favMovieToolbarItem, true);
            AutomationProperties.SetName(_favMovieToolbarItem, FavoriteMovieName);
            AutomationProperties.SetHelpText(_favMovieToolbarItem, FavoriteMovieHelpText);

            // Update the icon based on the watch list state
            UpdateWatchListIcon();

            ToolbarItems.Add(_favMovieToolbarItem);
        }
    }

    private void UpdateWatchListIcon()
    {
        // Property changes can arrive when no toggle exists, as in modal navigation, so both the
        // setting and the null field are checked before the icon is set.
        if (MobileApp.Instance.Settings.WatchListActive)
        {
            if (_favMovieToolbarItem != null)
            {
                _favMovieToolbarItem.IconImageSource = ViewModel.IsInWatchList ? _watchListActiveImage : _watchListInActiveImage;
            }
        }
    }
    #endregion


    protected override void OnAppLifeCycleEvent(object r, AppLifeCycleEventMessage message)
    {
        try
        {
            // Only the OnSleep event pauses playback; all other lifecycle events are ignored.
            if (mediaElement.IsEnabled && message.EventThatHappened == AppLifeCycleEvent.OnSleep)
            {
                // Sleep only stops playback here. Nothing restarts it when the app resumes.
                StopMediaElement();

            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);

        }
    }
}

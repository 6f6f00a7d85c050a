/*
 * Loads the signed-in customer's watch list, already grouped by the server, and exposes it as a
 * collection of groups with a header title and description for the page to bind to. Initialize
 * runs the first load and only then subscribes to watch-list change and refresh messages. A
 * watch-list change message triggers a full reload on the main thread. Stop unsubscribes from all
 * messages and stops the push-notification prompt.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels;

public partial class WatchListViewModel : TalvabexViewModel
{
    #region Properties

    public bool IsEmptyWatchList
    {
        get
        {
            if (GroupedWatchList == null) // Started navigation but never initialized so do not require it
            {
                return true;
            }

            return GroupedWatchList.Count == 0;
        }
    }

    /// <summary>
    /// Computed values like this raise no change notification themselves. LoadWatchList calls
    /// RaiseAllPropertiesChanged once loading ends, after IsBusy is cleared, so the empty-list info
    /// appears only after a load has finished.
    /// </summary>
    public bool ShowEmptyListInfo => IsEmptyWatchList && !IsBusy;
    public bool ShowHeader => !IsEmptyWatchList;

    [ObservableProperty] private string _headerTitle;

    [ObservableProperty] private string _headerDesc;

    [ObservableProperty] private DismissiblePushNotificationPromptViewModel _dismissiblePushNotificationPromptViewModel;

    private readonly ICustomerClient _customerClient;

    public ObservableCollection<CVGroupedWatchList> GroupedWatchList { get; private set; } = new();
    #endregion

    #region Constructor
    public WatchListViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;
        Title = "Watch List";
        InAppMessagePageName = "WatchList";
        MakeThreadSafe(GroupedWatchList);
        WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);
        AutoTrackTealiumPageView = true;
    }

    /// <summary>
    /// Runs whenever the app resumes, because it is registered in the constructor, so the prompt
    /// card can re-check its visibility.
    /// </summary>
    private void OnAppLifeCycleEvent(object r, AppLifeCycleEventMessage message)
    {
        if (message.EventThatHappened is AppLifeCycleEvent.OnResume)
        {
            DismissiblePushNotificationPromptViewModel?.RefreshCardVisibility();
        }
    }

    public override void Stop()
    {
        try
        {
            base.Stop();
            DismissiblePushNotificationPromptViewModel?.Stop();
            WeakReferenceMessenger.Default.UnregisterAll(this);
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);
        }
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Any failure is logged and swallowed. This covers a missing location value, a failed request
    /// or a null response. IsBusy is reset in every case.
    /// </summary>
    public async Task LoadWatchList()
    {
        IsBusy = true;
        try
        {
            // With no known location the request is sent with -1 for both coordinates, for example
            // (-1, -1) instead of real values.
            float latitude = -1;
            float longitude = -1;
            if (MobileApp.Instance.HasLocation)
            {
                latitude = (float)MobileApp.Instance.GetLatitude().Value;
                longitude = (float)MobileApp.Instance.GetLongitude().Value;
            }

            var response = await _customerClient.GetCustomerWatchListByGroup(
                Account.Instance.Customer.Id,
                latitude, longitude);
            SetupGroupedWatchList(response.Data);
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);
        }
        finally
        {
            IsBusy = false;
            RaiseAllPropertiesChanged();
        }
    }

    /// <summary>
    /// Empties the current collection, builds a fresh group for each server group, then swaps in
    /// the new collection.
    /// </summary>
    private void SetupGroupedWatchList(WatchListModel model)
    {
        HeaderTitle = model.Title;
        HeaderDesc = model.Description;
        // If building the groups throws after this point, the list is left empty rather than
        // holding stale items.
        GroupedWatchList.Clear();
        var myGroupedWatchList = new ObservableCollection<CVGroupedWatchList>();
        foreach (var group in model.WatchListGroups)
        {
            var cvGroup = new CVGroupedWatchList( group.GroupName, group.GroupDescription,
                new ObservableCollection<MovieMetaData>(group.WatchListItems));
            myGroupedWatchList.Add(cvGroup);
        }

        // Finally replace the watchlist collection with new grouped one
        GroupedWatchList = myGroupedWatchList;
    }

    private void OnWatchListChanged(object r, WatchListChangeMessage message)
    {
        // Messages may arrive off the UI thread. The reload is posted to the main thread and not
        // awaited by the sender.
        MainThread.BeginInvokeOnMainThread(async () => { await LoadWatchList(); });
    }

    #endregion

    #region Commands

    [RelayCommand]
    private async Task DeleteItem(MovieMetaData arg)
    {
        await RemoveMovieFromWatchList(arg.Title, arg.LanrovoId, null);
    }

    [RelayCommand]
    private async Task MovieDetails(MovieMetaData arg)
    {
        // The detail page gets the chosen movie plus the app-wide selected theater and date.
        await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(
            new MovieDetailViewModel.Parameters
            {
                LanrovoId = arg.LanrovoId,
                Theater = MobileApp.Instance.SelectedTheater,
                SelectedDate = MobileApp.Instance.SelectedDate
            }, true);
    }

    #endregion

    public override async Task Initialize()
    {
        ShowProgress();
        
        await LoadWatchList();

        DismissProgress();

        // These handlers are registered only after the first load, so no reload can run alongside
        // it.
        WeakReferenceMessenger.Default.Register<WatchListChangeMessage>(this, OnWatchListChanged);
        WeakReferenceMessenger.Default.Register<RefreshMessage>(this, async (r, msg) =>
        {
            if (msg.RefreshFlag is RefreshFlag.PushNotificationSettingChanged)
            {
                await DismissiblePushNotificationPromptViewModel?.Initialize();
            }
        });

        // Each call to Initialize creates a new prompt view model, replacing the previous one.
        DismissiblePushNotificationPromptViewModel = new(ServiceHelper.GetService<IPushNotificationHelper>());
        await DismissiblePushNotificationPromptViewModel?.Initialize();
    }
}

/// <summary>
/// Each instance is one section of the grouped list. The base constructor copies the given items
/// into the group.
/// </summary>
public class CVGroupedWatchList : ObservableCollection<MovieMetaData>
{
    public string? GroupName { get; set; }
    public string? GroupDesc { get; set; }

    public CVGroupedWatchList(string grpName, string grpDesc, ObservableCollection<MovieMetaData> items) : base(items)
    {
        GroupName = grpName;
        GroupDesc = grpDesc;
    }
}

/*
 * Code-behind for a rewards page that keeps its child views in step with the view model and app
 * state. The constructor subscribes to app life-cycle messages. OnViewModelSet gives the push
 * prompt its view model and hooks property and size changes. Stop undoes those hooks and stops the
 * child views.
 */
using System.ComponentModel;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.Views;

public partial class MovieRewardsPage : TalvabexContentPage<MovieRewardsViewModel>, ITalvabexScrollableView
{
    public MovieRewardsPage()
    {
        InitializeComponent();
        // The weak messenger keeps this registration from holding the page alive. Stop ends
        // delivery with UnregisterAll.
        WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, ProcessAppLifeCycleEvent);
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        PushNotificationPromptTemplate.ViewModel = ViewModel.PushNotificationPromptViewModel;
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        // Each handler added here is removed in Stop, so a second call without Stop in between
        // would attach it twice.
        MainVStack.SizeChanged += MainVStack_SizeChanged;
    }

    private void MainVStack_SizeChanged(object sender, EventArgs e)
    {
        Refresher.ForceLayout();
    }

    private void ProcessAppLifeCycleEvent(object r, AppLifeCycleEventMessage message)
    {
        base.OnAppLifeCycleEvent(r, message);
        if (message.EventThatHappened == AppLifeCycleEvent.OnResume)
        {
            // Null-conditional because a resume message can arrive before a view model is set.
            ViewModel?.PushNotificationPromptViewModel?.RefreshCardVisibility();
        }
    }

    public override void Stop()
    {
        base.Stop();
        WeakReferenceMessenger.Default.UnregisterAll(this);
        AccountDashboardView.Stop();
        PushNotificationPromptTemplate.Stop();
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        MainVStack.SizeChanged -= MainVStack_SizeChanged;
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Names are matched as literal strings, so renaming these view model properties would
            // silently stop these updates.
            case "AccountDashboardViewModel":
                // Each change builds a fresh retry view model from the current dashboard view
                // model and the page's TryAgainCommand.
                var tryAgainAccountViewModel = new AccountSummaryErrorViewModel(ViewModel.AccountDashboardViewModel, ViewModel.TryAgainCommand);
                AccountDashboardView.SetTryAgainViewModel(tryAgainAccountViewModel);
                break;
            case "PushNotificationPromptViewModel":
                PushNotificationPromptTemplate.ViewModel = ViewModel.PushNotificationPromptViewModel;
                break;
        }
    }

    public void ScrollToTop()
    {
        // The task is not awaited, so the method returns while the animated scroll is still
        // running.
        ScrollView.ScrollToAsync(0, 0, true);
    }

    public override void ApplyTheme(AppTheme theme)
    {
        base.ApplyTheme(theme);
        // Only direct children of ContentLayout that are ForcedPauseView get the theme; nested
        // ones are not reached.
        foreach (var child in ContentLayout.Children)
        {
            if (child is ForcedPauseView forcedPauseView)
            {
                forcedPauseView.ApplyTheme(theme);
            }
        }
    }
}

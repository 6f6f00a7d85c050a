/*
 * Controls the signed-out expanded panel. When the view model is attached, the countdown child
 * gets its own view model, and this view listens for property changes and app sleep/resume
 * messages. Those keep the countdown timer, the toggle arrow and the countdown visibility in step
 * with the view model. Stop detaches both subscriptions.
 */
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using System.ComponentModel;

namespace Lanrovo.Mobile.Views;

public partial class SignedOutUserExpandedTemplate : TalvabexContentView<SignedOutUserExpandedViewModel>
{
    public SignedOutUserExpandedTemplate()
    {
        InitializeComponent();
    }

	protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        // ViewModel is assumed non-null here because this override runs once a view model is set.
        ShowtimeCountDownView.ViewModel = ViewModel!.CountDownViewModel;
        ViewModel.PropertyChanged += OnPropertyChanged;

        // The registration is keyed on this view, so UnregisterAll(this) in Stop removes it.
        WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);
    }

    public override void Stop()
    {
        base.Stop();
        ViewModel.PropertyChanged -= OnPropertyChanged;
        // Drops every messenger registration held for this view, including the lifecycle one.
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(SignedOutUserExpandedViewModel.TicketShowtimes):
                UpdateCountDownTimerView();
                break;
            case nameof(SignedOutUserExpandedViewModel.ShowExpandedPanel):
                SetToggleImage();
                break;
            case nameof(SignedOutUserExpandedViewModel.ShowYourTickets):
                // Countdown visibility mirrors ShowYourTickets directly.
                ShowtimeCountDownView.IsVisible = ViewModel.ShowYourTickets;
                break;
        }
    }

    private void SetToggleImage()
    {
        // Up arrow means expanded and down arrow means collapsed; each call passes the light-theme
        // image first, then the dark-theme one.
        if (ViewModel.ShowExpandedPanel)
        {
            ToggleIconImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.upArrowImage_1, App.Current.NamedResources.upArrowImage_2);
        }
        else
        {
            ToggleIconImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.downArrowImage_1, App.Current.NamedResources.downArrowImage_2);
        }
    }

    private void OnAppLifeCycleEvent(object r, AppLifeCycleEventMessage message)
    {
        switch (message.EventThatHappened)
        {
            // On sleep the timer stops outright; on resume the ticket count is rechecked, so the
            // timer restarts only when tickets exist.
            case AppLifeCycleEvent.OnSleep:
                this.ShowtimeCountDownView.StopTimer();
                break;
            case AppLifeCycleEvent.OnResume:
                this.UpdateCountDownTimerView();
                break;
        }
    }

    private void UpdateCountDownTimerView()
    {
        // For example, zero ticket showtimes stops the timer and two start it.
        if (ViewModel.TicketShowtimes.Count > 0)
        {
            ShowtimeCountDownView.StartTimer();
        }
        else
        {
            ShowtimeCountDownView.StopTimer();
        }
    }

    /// <summary>
    /// If the toggle command changes ShowExpandedPanel, OnPropertyChanged then swaps the arrow
    /// image.
    /// </summary>
    void OnCountdownViewTapped(object sender, EventArgs e)
    {
        ViewModel.TogglePanelCommand.Execute(null);
    }
}

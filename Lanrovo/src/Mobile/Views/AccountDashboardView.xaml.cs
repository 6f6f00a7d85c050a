/*
 * Binds the dashboard to a view model taken from the service helper, and binds the countdown
 * subview to that model's nested countdown model. The constructor subscribes to the model's
 * property changes, the app theme event and life-cycle messages, and Stop removes all three.
 * Property changes keep the expand arrow image and the countdown timer in step with the model. On
 * sleep the timer stops; on resume the view either requests a refresh after a refund attempt or
 * re-evaluates the timer.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Utilities;
using Microsoft.Maui.ApplicationModel;

namespace Lanrovo.Mobile.Views;

public partial class AccountDashboardView : TalvabexContentView
{
    #region Fields

        /// <summary>
        /// Assigned once in the constructor and used as the page's binding context and as the
        /// source for every handler below.
        /// </summary>
        private readonly AccountDashboardViewModel vm;

    #endregion
    #region Constructor
        
        public AccountDashboardView()
        {
            InitializeComponent();
            vm = ServiceHelper.GetService<AccountDashboardViewModel>();

            BindingContext = vm;
            ((BindableObject)ShowtimeCountDownView).BindingContext = vm.CountDownViewModel;
            vm.PropertyChanged += OnPropertyChanged;

            App.Current.SelectedThemeChanged += Current_SelectedThemeChanged;

            // The property change handler only reacts to later changes, so the arrow for the
            // initial expanded state is set here.
            SetArrowResource(vm.ShowAccountItems);

            WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);

            UpdateCountDownTimerView();
        }

        /// <summary>
        /// Raising IsMCPTier on the page model, each ticket and the countdown model makes bindings
        /// on it re-evaluate after a theme switch. The page-level raise also reaches
        /// OnPropertyChanged, which re-runs SetArrowResource.
        /// </summary>
        private void Current_SelectedThemeChanged(object? sender, AppTheme e)
        {
            if (vm != null)
            {
                vm.RaisePropertyChanged(nameof(vm.IsMCPTier));

                if (vm?.TicketShowtimes != null)
                {
                    foreach (var ticket in vm.TicketShowtimes)
                    {
                        ticket.RaisePropertyChanged(nameof(ticket.IsMCPTier));
                    }
                }

                // Check if CountDownViewModel is not null before accessing its properties
                if (vm?.CountDownViewModel != null)
                {
                    vm.CountDownViewModel.RaisePropertyChanged(nameof(vm.CountDownViewModel.IsMCPTier));
                }
            }
        }

        /// <summary>
        /// App.Current holds a delegate to this view until it is removed here, so skipping Stop
        /// keeps the view reachable and still reacting to theme changes.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            vm.PropertyChanged -= OnPropertyChanged;
            App.Current.SelectedThemeChanged -= Current_SelectedThemeChanged;

            WeakReferenceMessenger.Default.UnregisterAll(this);
        }
    #endregion
    #region Public Methodes

    public void SetTryAgainViewModel(ITalvabexViewModel viewModel)
    {
        (this.SectionTryAgainView).BindingContext = viewModel;
    }

    #endregion
    #region Private Methodes
    protected void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(vm.ShowAccountItems):
                    SetArrowResource(vm.ShowAccountItems);
                    break;
                case nameof(vm.TicketShowtimes):
                    // Passing true makes an emptied showtime list also reset the countdown target
                    // and label instead of leaving stale text.
                    UpdateCountDownTimerView(true);
                    break;
                case nameof(vm.IsMCPTier):
                    SetArrowResource(vm.ShowAccountItems);
                    break;
            }
        }

        /// <summary>
        /// SetAppTheme uses the first image in light theme and the second in dark; when IsMCPTier
        /// is set, Source is then assigned the first image directly, whatever the theme.
        /// </summary>
        private void SetArrowResource(bool expanded) 
        {
            if (expanded)
            {
                ExpandedRewardsImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.upArrowImage_1, App.Current.NamedResources.upArrowImage_2);
            }
            else
            {
                ExpandedRewardsImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.downArrowImage_1, App.Current.NamedResources.downArrowImage_2);
            }

            if (vm.IsMCPTier)
            {
                if (expanded)
                {
                    ExpandedRewardsImage.Source = App.Current.NamedResources.upArrowImage_1;
                }
                else
                {
                    ExpandedRewardsImage.Source = App.Current.NamedResources.downArrowImage_1;
                }
            }            

        }

        /// <summary>
        /// Declared async void, so exceptions are caught and logged here rather than escaping the
        /// message handler.
        /// </summary>
        private async void OnAppLifeCycleEvent(object recipient, AppLifeCycleEventMessage message)
        {
            try
            {
                if (message.EventThatHappened == AppLifeCycleEvent.OnSleep)
                {
                    ShowtimeCountDownView.StopTimer();
                }
                else if (message.EventThatHappened == AppLifeCycleEvent.OnResume)
                {
                    if (vm.TriedToRefund)
                    {
                        await vm.RequestUpdate(true);
                        // The flag is cleared only after the refresh completes; if RequestUpdate
                        // throws, it stays set and the next resume tries again.
                        vm.TriedToRefund = false;
                    }
                    else
                    {
                        UpdateCountDownTimerView();
                    }
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Example: with two showtimes the timer starts; with none it stops, and only when
        /// refreshUiOnStop is true are the target and label reset.
        /// </summary>
        private void UpdateCountDownTimerView(bool refreshUiOnStop = false)
        {
            if (vm.TicketShowtimes.Count > 0)
            {
                ShowtimeCountDownView.StartTimer();
            }
            else
            {
                ShowtimeCountDownView.StopTimer();
                if (refreshUiOnStop)
                {
                    ShowtimeCountDownView.ResetCountDownTarget();
                    ShowtimeCountDownView.UpdateCountDownLabel();
                }
            }
        }
    #endregion
}

/*
 * Builds a horizontal strip of tappable date columns from the view model's ShowDates, highlights
 * the column for the selected date, and restyles hour labels when a showtime is chosen. View-model
 * property changes and messenger messages drive the work: IsInitialized rebuilds the strip through
 * Populate, SelectedDate restyles it through SetSelectedShowDate, and a tapped column writes
 * SelectedDate back to the view model, which raises that same change. ShowDate and currentStack
 * act as shared scratch state: ShowDate is set before DayOfWeekText or DateText is read, and
 * currentStack must point at a column before SetShowDateAttributes runs. Messages are registered
 * by the constructors and removed in Stop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Extensions;

namespace Lanrovo.Mobile.Views;

public partial class ShowDateSelectorView : TalvabexContentView<ShowDateSelectorViewModel>
{
    /// <summary>
    /// Defaults to true; when false, neither IsInitialized nor an incoming date message builds or
    /// restyles the strip.
    /// </summary>
    public static readonly BindableProperty ShowScheduleProperty =
        BindableProperty.Create(nameof(ShowSchedule), typeof(bool),
            typeof(ShowDateSelectorView), true);

    /// <summary>
    /// Holds the flag last written for a column during Populate or SetSelectedShowDate; it is not
    /// tied to any single column.
    /// </summary>
    private bool _isSelected;

    /// <summary>
    /// The column that SetShowDateAttributes restyles, so callers assign it just before each call.
    /// </summary>
    VerticalStackLayout currentStack;

    public bool ShowSchedule
    {
        get => (bool)GetValue(ShowScheduleProperty);
        set => SetValue(ShowScheduleProperty, value);
    }

    public DateTime ShowDate{ get; set; }

    public bool ShouldDisplayMonth { get; set; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
        }
    }

    /// <summary>
    /// A date counts as today only when it falls on the current date and IsLateNightWindow returns
    /// false for it.
    /// </summary>
    public bool IsToday => this.ShowDate.Date == DateTime.Today && !this.ShowDate.IsLateNightWindow();
    public string DayOfWeekText => IsToday ? "Today" : this.ShowDate.ToString("ddd");
    /// <summary>
    /// Today's column gets an empty date text, so SetSelectedShowDate matches it by comparing
    /// against an empty string.
    /// </summary>
    public string DateText =>  IsToday ? string.Empty : this.ShowDate.ToString("M/%d");

    public ShowDateSelectorView()
    {
        InitializeComponent();
        RegisterMessages();
    }

    public ShowDateSelectorView(bool showLocateSearch, bool showSortMode)
    {
        InitializeComponent();
        RegisterMessages();
    }

    /// <summary>
    ///     Unregister messages that this screen listens for.
    ///     This method is in the base class,
    ///     making it easier to understand the purpose of registering and unregistering messages in addition to
    ///     making sure it's done.
    /// </summary>
    public override void Stop()
    {   
        base.Stop();
        // Once this runs, none of the four message handlers fire again until RegisterMessages is
        // called, which only the constructors do.
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    private void RegisterMessages()
    {
        // WeakReferenceMessenger throws when the same recipient registers twice for one message
        // type, so each registration is guarded.
        if (!WeakReferenceMessenger.Default.IsRegistered<AdvancedShowtimesChangedMessage>(this))
        {
            WeakReferenceMessenger.Default.Register<AdvancedShowtimesChangedMessage>(this, UpdateShowtimeSelected);
        }

        if (!WeakReferenceMessenger.Default.IsRegistered<ShowtimesSortOrderMessage>(this))
        {
            WeakReferenceMessenger.Default.Register<ShowtimesSortOrderMessage>(this, OnShowtimesSortOrderChanged);
        }

        if (!WeakReferenceMessenger.Default.IsRegistered<MovieSortOrderMessage>(this))
        {
            WeakReferenceMessenger.Default.Register<MovieSortOrderMessage>(this, OnMovieSortOrderChanged);
        }
        
        if (!WeakReferenceMessenger.Default.IsRegistered<FindMovieForShowtimeMessage>(this))
        {
            WeakReferenceMessenger.Default.Register<FindMovieForShowtimeMessage>(this, OnTimeSelected);
        }
    }

    private void UpdateShowtimeSelected(object r, AdvancedShowtimesChangedMessage selectedDate)
    {
        // The message may arrive off the UI thread, and the work below touches views, so it is
        // marshalled to the main thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (ViewModel != null)
            {
                // Assigning SelectedDate also raises PropertyChanged, which may restyle the strip
                // through OnViewModelPropertyChanged before the checks below.
                ViewModel.SelectedDate = selectedDate.AdvancedShowtimeDate;

                if (ViewModel.IsInitialized && ShowSchedule)
                {
                    var dateExists = ViewModel.SelectedDateExists(selectedDate.AdvancedShowtimeDate);

                    // An existing column only needs restyling; a date not in the strip forces a
                    // full rebuild.
                    if (dateExists)
                    {
                        SetSelectedShowDate(selectedDate.AdvancedShowtimeDate);
                    }
                    else
                    {
                        Populate();
                    }
                }
            }
        });
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();
    }

    /// <summary>
    /// Copies the other selector's horizontal offsets onto this one without animation; any
    /// exception is logged rather than rethrown.
    /// </summary>
    internal void SyncScrollPositions(ShowDateSelectorView showDateSelector)
    {
        try
        {
            if (showDateSelector.DateScrollView != null &&
                showDateSelector.ShowtimesHourScrollView != null)
            {
                DateScrollView?.ScrollToAsync(showDateSelector.DateScrollView.ScrollX, 0,  false);
                ShowtimesHourScrollView?.ScrollToAsync(showDateSelector.ShowtimesHourScrollView.ScrollX, 0,  false);
            }
        }
        catch(Exception e)
        {
            MobileApp.Instance?.LogException(e);
        }
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        // If the view model is not yet initialized, the strip is built later, when IsInitialized
        // changes.
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;

        if (ViewModel.IsInitialized && ShowSchedule)
        {
            Populate();
        }
    }

    private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(ViewModel.IsInitialized):
                if (ViewModel.IsInitialized && ShowSchedule)
                {
                    Populate();
                }
                break;

            case nameof(ViewModel.SelectedDate):
                // Skips the restyle when ShowDate already equals the new date, such as after
                // Populate, which ends by setting ShowDate to the selected date.
                if (DateTime.Compare(this.ShowDate, ViewModel.SelectedDate) != 0)
                {
                    this.ShowDate = ViewModel.SelectedDate;
                    SetSelectedShowDate(ViewModel.SelectedDate);
                }
                break;

            case nameof(ViewModel.DateSelectorScrollXPosition):
                ScrollDateSelector(ViewModel.DateSelectorScrollXPosition);
                break;
        }
    }

    /// <summary>
    /// Animated scroll; async void, so a failure here does not reach the caller.
    /// </summary>
    private async void ScrollDateSelector(double X_Position)
        => await DateScrollView.ScrollToAsync(X_Position, 0,  true);

    /// <summary>
    /// Hides the hour strip whenever a showtimes or movie sort order message arrives.
    /// </summary>
    private void OnShowtimesSortOrderChanged(object r, ShowtimesSortOrderMessage msg)
        => ShowtimesHourScrollView.IsVisible = false;

    private void OnMovieSortOrderChanged(object r, MovieSortOrderMessage msg)
        => ShowtimesHourScrollView.IsVisible = false;

    public void Populate()
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The previous grid's logical children are cleared before it is replaced below.
            DateScrollView.Content?.ClearLogicalChildren();
            var dateGrid = new Grid()
            {
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition() { Height = GridLength.Auto },
                },
                ColumnSpacing = 0,
            };
            
            var numberOfShowDatesToDisplay = 0;
            var column = 0;
            foreach (DateTime showDate in ViewModel.ShowDates)
            {
                dateGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                numberOfShowDatesToDisplay++;

                // Compares only the date part of showDate with the full SelectedDate, so a
                // SelectedDate carrying a time never matches.
                var selectedRow = showDate.Date == ViewModel.SelectedDate;
                // ShowDate is borrowed per column so DayOfWeekText and DateText yield this
                // column's texts.
                this.ShowDate = showDate;

                var showDayLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold,
                    Text = this.DayOfWeekText,
                    Style = (Style)App.Current.NamedResources.tl_BodyTextStyle
                };

                var showDateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold,
                    Text = this.DateText,
                    Style = App.Current.NamedResources.showDateUnselectedLabelStyle
                };

                var hiddenIndicator = new BoxView
                {
                    VerticalOptions = new LayoutOptions(LayoutAlignment.End, true),
                    HorizontalOptions = LayoutOptions.Fill,
                    HeightRequest = 2.5,
                };

                var showDateIndicator = new BoxView()
                {
                    HeightRequest = 2.5,
                    VerticalOptions = new LayoutOptions(LayoutAlignment.End, false),
                    HorizontalOptions = new LayoutOptions(LayoutAlignment.End, true),
                };

                // This indicator sits beneath the column's stack in the same grid cell;
                // SetShowDateAttributes later recolors the stack's own third child, not this one.
                showDateIndicator.SetAppThemeColor(BoxView.ColorProperty, App.Current.NamedResources.separatorColor_1, App.Current.NamedResources.separatorColor_2);

                // Today's column has an empty date label, so its day text is centred vertically.
                if (showDayLabel.Text == "Today")
                {
                    showDayLabel.VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center;
                    showDateLabel.IsVisible = true;
                    hiddenIndicator.VerticalOptions = new LayoutOptions(LayoutAlignment.End, true);
                }

                var stackLayout = new VerticalStackLayout
                {
                    Spacing = 3,
                    Margin = new Thickness(left: 0.0, top: 0, right: 25.0, bottom: 0),
                    Children =
                    {
                        showDayLabel,
                        showDateLabel,
                        hiddenIndicator
                    },
                    GestureRecognizers =
                    {
                        new TapGestureRecognizer
                        {
                            // CommandParameter carries this column's date into
                            // HandleShowDateSelected.
                            Command = new Command<DateTime>(HandleShowDateSelected),
                            CommandParameter = showDate
                        }
                    }
                };

                if (showDayLabel.Text == "Today")
                {
                    stackLayout.VerticalOptions = new LayoutOptions(LayoutAlignment.Start, true);
                }

                // The column index becomes the AutomationId, for example "0" for the first date.
                stackLayout.AutomationId = column.ToString();
                ShouldDisplayMonth = true;
                currentStack = stackLayout;
                IsSelected = selectedRow;
                dateGrid.Add(showDateIndicator, column: column);
                dateGrid.Add(stackLayout, column: column);

                column++;

                // The check runs after a column is added, so with a setting of 7 the eighth column
                // is added, the count reaches 8, and only then does the loop stop.
                if (numberOfShowDatesToDisplay > MobileApp.Instance.Settings.NumberOfShowDatesToDisplay)
                {
                    break;
                }
            }

            DateScrollView.Content = dateGrid;
            this.ShowDate = DateTime.Today;
            // Populate styles no column itself; this pass highlights the selected column and
            // clears the rest.
            SetSelectedShowDate(ViewModel.SelectedDate);
        });
    }

    private void HandleShowDateSelected(DateTime showDate)
    {
        // Showtimes are cleared only when the date actually changes; setting SelectedDate then
        // restyles the strip through OnViewModelPropertyChanged.
        if (showDate != ViewModel.SelectedDate)
        {
            ViewModel.ShowTimes?.Clear();
            ViewModel.SelectedDate = showDate;
        }        
    }

    private void SetSelectedShowDate(DateTime showDate)
    {
        // Setting ShowDate makes DateText the selected date's text, which every column's date
        // label is compared against.
        this.ShowDate = showDate;

        List<View> gridChildren = new List<View>();
        // The grid holds both the indicator BoxViews and the column stacks; only the stacks are
        // restyled below.
        if (DateScrollView.Content is Grid grid)
        {
            foreach (var child in grid.Children)
            {
                gridChildren.Add(child as View);
            }
        }

        if(gridChildren != null)
        {
            foreach (View standardView in gridChildren)
            {
                if (standardView is VerticalStackLayout stackLayout)
                {
                    // A column is selected when its second child's text equals DateText, for
                    // example "7/21" for July 21, or the empty text for today.
                    if (stackLayout?.Children.Count > 1 && stackLayout.Children[1] is Label && ((Label)stackLayout.Children[1]).Text == this.DateText)
                    {
                        currentStack = stackLayout;
                        IsSelected = true;
                        SetShowDateAttributes(true);
                    }
                    else
                    {
                        currentStack = stackLayout;
                        IsSelected = false;
                        SetShowDateAttributes(false);
                    }
                }
            }
        }
    }

    public void SetShowDateAttributes(bool isSelected)
    {
        // Acts only when currentStack's first three children are a Label, a Label and a BoxView,
        // in that order.
        if (currentStack?.Children[0] is Label dayLabel && currentStack?.Children[1] is Label dateLabel && currentStack?.Children[2] is BoxView dateIndicator)
        {
            if (isSelected)
            {
                // Selected and unselected day labels get the same colors; only the date label and
                // indicator tell them apart.
                dayLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightBlack, App.Current.NamedResources.darkSilver);
                dateLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lanrovoRedColor, App.Current.NamedResources.darkWhite);
                dateIndicator.SetAppThemeColor(BoxView.ColorProperty, App.Current.NamedResources.lanrovoRedColor, App.Current.NamedResources.darkWhite);
            }
            else
            {
                dayLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightBlack, App.Current.NamedResources.darkSilver);
                dateLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightBlack, App.Current.NamedResources.darkSilver);
                // An unselected column's indicator becomes transparent instead of taking a theme
                // color.
                dateIndicator.Color = Colors.Transparent;
            }
        }
    }

    private void OnTimeTapped(object obj, EventArgs args)
    {
        try
        {
            if (obj is Label selectedHourLabel)
            {
                // Showdate is the date of all showtimes on the screen, e.g. every showtime on this screen is for July 21
                DateTime currentShowtimeDate = DateTime.ParseExact(selectedHourLabel.Text, "h tt", CultureInfo.InvariantCulture);

                DateTime showDate = ViewModel.SelectedDate;
                // Keeps the selected date's year, month and day and takes only the hour from the
                // label; for "7 PM" on July 21 this gives July 21 at 19:00:00.
                DateTime newDateTime = new DateTime(  showDate.Year, showDate.Month, showDate.Day, currentShowtimeDate.Hour, 0, 0);

                // This view is also registered for this message, so OnTimeSelected highlights the
                // tapped hour along with any other listeners.
                WeakReferenceMessenger.Default.Send(new FindMovieForShowtimeMessage(newDateTime));
            }
        }
        catch(Exception e)
        {
            // Text that does not parse as "h tt" throws here and is only logged, so no message is
            // sent.
            MobileApp.Instance?.LogException(e);
        }
    }

    private void SetSelectedShowtime(string selectedHourLabelText)
    {
        // Every child of ShowtimesHourStack is cast to Label; the match is case-insensitive, and
        // each other label gets the unselected style.
        foreach (Label label in ShowtimesHourStack.Children)
        {
            if (label.Text.Equals(selectedHourLabelText, StringComparison.OrdinalIgnoreCase))
            {
                label.Style = App.Current.NamedResources.showDateSelectedLabelStyle;
            }
            else
            {
                label.Style = App.Current.NamedResources.showDateUnselectedLabelStyle;
            }
        }
    }

    private void OnTimeSelected(object r, FindMovieForShowtimeMessage msg)
    {
        // Formats with the current culture, unlike the invariant parse in OnTimeTapped; 19:30
        // becomes "7 PM", so the minutes are dropped before matching an hour label.
        var selectedHourLabelText = msg.SelectedDateTime.ToString("h tt");
        SetSelectedShowtime(selectedHourLabelText);
    }
}

/*
 * Draws a segmented reward progress bar and animates it as the view model's point total changes.
 * When the binding context or its ProgressRewards change, SetupGrid builds an inner grid of 2N+1
 * equal star columns, each holding a ProgressBar, and CreateRewardMilestones puts each reward's
 * icon pair and point label in the odd columns and gives each segment a point range. When
 * ReadyToAnimate turns true, UpdateProgressBar compares PointsAvailable with the last animated
 * total and fills segments left to right or empties them right to left; when it turns false,
 * everything is reset. Building and animating are both posted to the main thread, and each index
 * in _progressBarsList is also the grid column of that segment.
 */
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class RewardProgressBarView : TalvabexContentView<RewardProgressBarViewModel>
{
    /// <summary>
    /// Durations in milliseconds, passed as the length argument of ProgressTo and ScaleTo.
    /// </summary>
    private const int PROGBAR_ANIMATION_SPEED = 200;
    private const int MILESTONE_ANIMATION_SPEED = 500;
    /// <summary>
    /// Milestone icons grow to this multiple of their size and then shrink back to 1 when a reward
    /// is reached.
    /// </summary>
    private const double MILESTONE_SCALE_FACTOR = 1.5;
    /// <summary>
    /// Hex colour string, parsed by Color.FromArgb for every segment's ProgressColor.
    /// </summary>
    private const string PROGRESSBAR_COLOR = "DD0000";

    /// <summary>
    /// Point total from the last completed animation; it sets the direction of the next one and
    /// feeds UpdateNeeded.
    /// </summary>
    private int _previousPointTotal;
    private int _currentPointTotal;
    /// <summary>
    /// True when the new total is not below the previous one, so an unchanged total takes the
    /// increase path.
    /// </summary>
    private bool _positiveProgress;
    private Grid _progressGrid; // Progressbars and Milestone Icons should all be in this grid. Each segment are in a column definition.
    private List<ProgressSegment> _progressBarsList = new List<ProgressSegment>(); //Helper to keep track of progressBar segments and milestones
    private RewardProgressBarViewModel _subscribedViewModel;

    public RewardProgressBarView()
    {
        // Starts as an empty grid so the size handler has an instance to size; SetupGrid replaces
        // it on every rebuild.
        _progressGrid = new Grid();
        InitializeComponent();
    }

    /// <summary>
    /// Event invoked when <see cref="ProgressContainerGrid" /> width has been assigned
    /// Used to calculate the poisition of progressBar and milestones
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ProgressContainerGridOnSizeChanged(object sender, EventArgs e)
    {
        if (ProgressContainerGrid.Width > 0 && _progressGrid != null)
        {
            // Copying the container width makes the star columns of the inner grid split that
            // width evenly among all segments.
            _progressGrid.WidthRequest = ProgressContainerGrid.Width;
        }
    }
    
    #region Binding Intercepting
    
    protected override void OnBindingContextChanged()
    {
        // ViewModel is already the new context here, so the model subscribed earlier is kept in
        // its own field to be unsubscribed.
        if (_subscribedViewModel != null)
        {
            _subscribedViewModel.PropertyChanged -= VM_PropertyChanged;
            _subscribedViewModel = null;
        }
        // The old handler is detached before base runs, so a change raised during the switch
        // cannot reach a model that is being dropped.
        base.OnBindingContextChanged();
        if (BindingContext != null)
        {
            // The as cast leaves ViewModel null for any other context type, and then nothing is
            // subscribed or built.
            ViewModel = BindingContext as RewardProgressBarViewModel;
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += VM_PropertyChanged;
                _subscribedViewModel = ViewModel;
                // Builds at once if the new model already holds rewards or no segments exist yet;
                // later reward changes arrive through VM_PropertyChanged.
                if (UpdateNeeded())
                {
                    CreateRewardsProgressBar();
                }
            }
        }
    }
    
    private void VM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (ViewModel == null)
        {
            return;
        }
        
        switch (e.PropertyName)
        {
            case nameof(ViewModel.ProgressRewards):
            {
                // UpdateNeeded returns true whenever ProgressRewards is non-empty, so in this
                // branch a non-empty list always leads to a full rebuild and an empty list never
                // does.
                if(ViewModel.ProgressRewards.Count > 0 && UpdateNeeded())
                    CreateRewardsProgressBar();
                break;
            }
            case nameof(ViewModel.ReadyToAnimate):
            {
                // ReadyToAnimate works as the trigger: true plays the animation toward
                // PointsAvailable, false instantly empties every bar and turns every milestone
                // off.
                if(ViewModel.ReadyToAnimate)
                    UpdateProgressBar();
                else
                    SetAllProgressZero();
                break;
            }
        }
    }
    
    /// <summary>
    /// This method determines if the ProgressBar needs another render
    /// New rewards have been added.
    /// Points needed for a reward has changed.
    /// Whether the ProgressBar needs an animation update due to the Points Available has changed.
    /// Campaign closed button was clicked and all progress needs to be reset.
    /// </summary>
    private bool UpdateNeeded()
    {
        // With no segments, nothing has been drawn yet, so the first call always asks for a build.
        if (_progressBarsList.Count == 0)
            return true;
        
        if (ViewModel.ProgressRewards.Count > 0)
            return true;
        
        // Nothing else changed, so a different point total is the only remaining reason to
        // rebuild.
        if(_previousPointTotal != ViewModel.PointsAvailable)
            return true;
        
        return false;
    }
    
    #endregion

    #region ProgressBar Animations


    private void UpdateProgressBar()
    {
        // Posted to the main thread because it changes UI controls; the async lambda lets segment
        // animations run one after another without blocking the caller.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                _positiveProgress = _previousPointTotal <= ViewModel.PointsAvailable;
                _currentPointTotal = ViewModel.PointsAvailable;

                // A total of zero or less skips animation and resets everything directly.
                if (ViewModel.PointsAvailable > 0)
                {
                    //Determine if increasing or decreasing
                    if (_positiveProgress)
                        await IncreaseProgress();
                    else
                        await DecreaseProgress();
                }
                else
                {
                    SetAllProgressZero();
                }

                // Recorded after the animation finishes, so the next call measures its direction
                // from this total.
                _previousPointTotal = _currentPointTotal;
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so one bad update leaves the bar as it was and
                // does not stop later updates.
                MobileApp.Instance.LogException(e);
            }
        });
    }

    private async Task DecreaseProgress()
    {
        try
        {
            // Walks from the rightmost segment down, so the bar visibly drains from the end toward
            // the start.
            for (int i = _progressBarsList.Count - 1; i >= 0; i--)
            {
                // Segments that begin above the new total are emptied at once, without animation.
                if (_progressBarsList[i].LowValue > _currentPointTotal)
                {
                    _progressBarsList[i].ProgressBar.Progress = 0;
                }
                else if(_progressBarsList[i].HighValue > 0)
                {
                    // Example: segment 101..249 with a total of 175 animates to (175-101)/148,
                    // about 0.5.
                    var progressValue = CalculateSegmentProgressPercentage(i);
                    await _progressBarsList[i].ProgressBar.ProgressTo(progressValue, PROGBAR_ANIMATION_SPEED, Easing.Linear);
                }

                if (_progressBarsList[i].IsMileStoneSegment)
                {
                    // A milestone icon shows its reached image only when the total is strictly
                    // above the milestone's value.
                    var pointsPassed = _progressBarsList[i].LowValue < _currentPointTotal;
                    _progressBarsList[i].RewardImageOff.IsVisible = !pointsPassed;
                    _progressBarsList[i].RewardImageOn.IsVisible = pointsPassed;
                }
            }
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);            
        }
    }

    private async Task AnimateMileStone(int i)
    {
        // Both images grow together so the swap happens while the icon is enlarged; each ScaleTo
        // takes MILESTONE_ANIMATION_SPEED milliseconds.
        await Task.WhenAll(
            _progressBarsList[i].RewardImageOff.ScaleTo(MILESTONE_SCALE_FACTOR,
                MILESTONE_ANIMATION_SPEED, Easing.CubicInOut),
            _progressBarsList[i].RewardImageOn.ScaleTo(MILESTONE_SCALE_FACTOR,
                MILESTONE_ANIMATION_SPEED)
        );

        // The visibility swap falls between the two scale steps, so the reached image appears at
        // full enlargement.
        _progressBarsList[i].RewardImageOn.IsVisible = true;
        _progressBarsList[i].RewardImageOff.IsVisible = false;

        // Both images shrink back to normal size, leaving the on image shown and the off image
        // hidden at scale 1.
        await Task.WhenAll(
            _progressBarsList[i].RewardImageOff.ScaleTo(1,
                MILESTONE_ANIMATION_SPEED),
            _progressBarsList[i].RewardImageOn.ScaleTo(1,
                MILESTONE_ANIMATION_SPEED, Easing.CubicIn)
        );
    }

    private async Task IncreaseProgress()
    {
        try
        {
            // Segments are awaited one at a time from left to right, so each fill and each
            // milestone pop finishes before the next segment starts.
            for(int i = 0; i < _progressBarsList.Count; i++)
            {
                // A segment whose top value the total has reached is filled completely; a
                // milestone segment snaps full and then plays its icon animation.
                if (_progressBarsList[i].HighValue <= _currentPointTotal)
                {
                    if (_progressBarsList[i].IsMileStoneSegment)
                    {
                        _progressBarsList[i].ProgressBar.Progress = 1;
                        await AnimateMileStone(i);
                    }
                    else
                    {
                        await _progressBarsList[i].ProgressBar.ProgressTo(1, PROGBAR_ANIMATION_SPEED, Easing.Linear);
                    }
                }
                else if(_progressBarsList[i].HighValue > 0 && _progressBarsList[i].LowValue < _currentPointTotal)
                {
                    var progressValue = CalculateSegmentProgressPercentage(i);
                    await _progressBarsList[i].ProgressBar.ProgressTo(progressValue, PROGBAR_ANIMATION_SPEED, Easing.Linear);
                }
            }
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);            
        }
    }

    private float CalculateSegmentProgressPercentage(int i)
    {
        // Progress is the share of the segment's low-to-high span already covered by the current
        // total, computed in float so it is not truncated to 0.
        var sampleNumerator = _currentPointTotal - _progressBarsList[i].LowValue;
        var sampleDenominator = _progressBarsList[i].HighValue - _progressBarsList[i].LowValue;
        return sampleNumerator / (float) sampleDenominator;
    }

    private void SetAllProgressZero()
    {
        // Clears every segment and turns milestones back to their off image without changing
        // _previousPointTotal, so the next animation still starts from the old total.
        for (int i = _progressBarsList.Count - 1; i >= 0; i--)
        {
            _progressBarsList[i].ProgressBar.Progress = 0;
            if (_progressBarsList[i].IsMileStoneSegment)
            {
                _progressBarsList[i].RewardImageOff.IsVisible = true;
                _progressBarsList[i].RewardImageOn.IsVisible = false;
            }
        }
    }
    #endregion
    
    #region GridBuilder Helper Methods

    /// <summary>
    /// Creates the template for the progressbar and its rewards/milestones
    /// Then calls CreateRewardMilestones to determine the values for each progressbar.
    /// </summary>
    private void CreateRewardsProgressBar()
    {
        // SetupGrid must run first: it recreates _progressBarsList, which CreateRewardMilestones
        // then indexes by column.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            SetupGrid();
            CreateRewardMilestones();
        });
    }

    /// <summary>
    /// Reads the Progress Rewards API object and renders the progress bars and milestones. 
    /// </summary>
    private void CreateRewardMilestones()
    {
        // Rewards fill the odd columns 1, 3, 5…, and the even columns between and around them hold
        // the plain bar segments.
        int prevHigh = 0, i = 1;

        foreach (var reward in ViewModel.ProgressRewards)
        {
            var offImage = new Image();
            var onImage = new Image();
            
            offImage.IsVisible = true;
            offImage.HorizontalOptions = LayoutOptions.Center;
            offImage.WidthRequest = 50;
            offImage.HeightRequest = 50;
            
            onImage.HorizontalOptions = LayoutOptions.Center;
            onImage.IsVisible = false;
            onImage.WidthRequest = 50;
            onImage.HeightRequest = 50;

            SetRewardTypeImages(reward.Type, offImage, onImage);
            // One recognizer is shared by both images; the command binds by name to the inherited
            // binding context, and the reward is passed as its parameter.
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "RewardSelectedCommand");
            tap.CommandParameter = reward;
         
            offImage.GestureRecognizers.Add(tap);
            onImage.GestureRecognizers.Add(tap);
            
            // Both images sit in the same cell, and visibility decides which one is seen.
            _progressGrid.Add(offImage, i, 0);
            _progressGrid.Add(onImage, i, 0);

            var ptLabel = new Label
            {
                Text = reward.RequiredPoints.ToString("#0"),
                HorizontalOptions = LayoutOptions.Center,
            };
            ptLabel.Style = App.Current.NamedResources.tinyTextStyle;
            ptLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightSilver,
                App.Current.NamedResources.darkSilver);
            _progressGrid.Add(ptLabel, i, 1);

            // Example: rewards needing 100 and 250 give segments 1..99, 100..100, 101..249,
            // 250..250, then a last one set below.
            UpdateSegmentRanges(i, prevHigh, reward.RequiredPoints);
            _progressBarsList[i].IsMileStoneSegment = true;
            _progressBarsList[i].RewardImageOff = offImage;
            _progressBarsList[i].RewardImageOn = onImage;
            _progressBarsList[i].Reward = reward;

            prevHigh = reward.RequiredPoints;
            // Skips the plain segment that comes before the next reward's milestone column.
            i += 2;
        }

        var lastElement = _progressBarsList.Count - 1;
        // The last segment runs from just past the highest reward up to 1000 points beyond it;
        // with no rewards, the single segment spans 1..1000.
        _progressBarsList[lastElement].LowValue = prevHigh + 1;
        _progressBarsList[lastElement].HighValue = prevHigh + 1000; // there is currently no limit to sandbox points.
    }

    // This defines the high/low range that each progressbar will fill.
    private void UpdateSegmentRanges(int i, int prevHigh, int requiredPoints)
    {
        // The plain segment on the left covers the points between the previous milestone and this
        // one.
        _progressBarsList[i - 1].LowValue = prevHigh + 1;
        _progressBarsList[i - 1].HighValue = requiredPoints - 1;
        // A milestone segment is a single point value, so the increase path fills it only once the
        // total reaches the reward exactly or more.
        _progressBarsList[i].LowValue = requiredPoints;
        _progressBarsList[i].HighValue = requiredPoints;
    }

    /// <summary>
    /// Clears and sets the layout for the ProgressBar and Milestone Icons.
    /// First empty column is for padding.
    /// </summary>
    private void SetupGrid()
    {
        // Commands are cleared from the old recognizers while _progressBarsList still holds them;
        // after the Clear below, those references are gone.
        UnSubscribeGesters();
        _progressGrid = null;
        _progressGrid = new Grid();

        // Adjust spacing as needed
        _progressGrid.ColumnSpacing = 0;
        
        // Progressbars and Milestone Icons are row 0 while point labels are row 1
        _progressGrid.RowSpacing = 10;
        _progressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        _progressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        _progressBarsList.Clear();
        // One column per reward, one before each reward and one trailing column: N rewards give
        // 2N+1 columns and segments.
        int totalRewards = ViewModel.ProgressRewards.Count * 2 + 1;
        for (int i = 0; i < totalRewards; i++)
        {
            _progressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var progressBar = CreateProgressBarControl();
            // Every column, milestone columns included, gets a bar in row 0, so the milestone
            // icons are drawn over a bar segment.
            _progressGrid.Add(progressBar, i, 0);
            var segment = new ProgressSegment();
            segment.ProgressBar = progressBar;
            segment.IsMileStoneSegment = false;
            _progressBarsList.Add(segment);
        }
        // Replaces whatever inner grid was shown before with the freshly built one.
        ProgressContainerGrid.Clear();
        ProgressContainerGrid.Add(_progressGrid);
    }

    private void UnSubscribeGesters()
    {
        if (_progressBarsList != null)
        {
            foreach (var segment in _progressBarsList)
            {
                // Only milestone segments have images; plain segments leave RewardImageOn and
                // RewardImageOff unset.
                if (segment.IsMileStoneSegment)
                {
                    foreach (var eventDef in segment.RewardImageOn.GestureRecognizers)
                    {
                        if (eventDef is TapGestureRecognizer)
                        {
                            (eventDef as TapGestureRecognizer).ClearValue(TapGestureRecognizer.CommandProperty);
                        }
                    }
                    
                    foreach (var eventDef in segment.RewardImageOff.GestureRecognizers)
                    {
                        if (eventDef is TapGestureRecognizer)
                        {
                            (eventDef as TapGestureRecognizer).ClearValue(TapGestureRecognizer.CommandProperty);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates a generic progress bar with initial 0 value.
    /// </summary>
    private ProgressBar CreateProgressBarControl()
    {
        // Every segment starts empty; the animation methods set Progress later.
        return new ProgressBar
        {
            Progress = 0,
            ProgressColor = Color.FromArgb(PROGRESSBAR_COLOR),
            VerticalOptions = LayoutOptions.Center,
        };
    }

    /// <summary>
    /// Sets the type of image assets for Milestone Icons
    /// </summary>
    /// <param name="rewardType"></param>
    /// <param name="offImage">Image when reward milestone is not yet reached</param>
    /// <param name="onImage">Image when reward milestone has been reached</param>
    private void SetRewardTypeImages(RewardType rewardType, Image offImage, Image onImage)
    {
        // Reward types not listed here leave both images with no source, so their milestone shows
        // no icon.
        switch (rewardType)
        {
            case RewardType.OnlineCode:
                // SetAppTheme picks the first source for the light theme and the second for the
                // dark theme; the reached image uses one source for both.
                offImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.progress_bar_concession_off_1,
                    App.Current.NamedResources.progress_bar_concession_off_2);
                onImage.Source = App.Current.NamedResources.progress_bar_concessions_on;
                break;
            case RewardType.Tickets:
                offImage.SetAppTheme(Image.SourceProperty,
                    App.Current.NamedResources.progress_bar_movietiecket_off_1,
                    App.Current.NamedResources.progress_bar_movietiecket_off_2);
                onImage.Source = App.Current.NamedResources.progress_bar_movietiecket_on;
                break;
            case RewardType.XDReward:
                offImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.progress_bar_xd_off_1,
                    App.Current.NamedResources.progress_bar_xd_off_2);
                onImage.Source = App.Current.NamedResources.progress_bar_xd_on;
                break;
        }
    }
    #endregion

}

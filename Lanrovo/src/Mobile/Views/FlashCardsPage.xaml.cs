using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class FlashCardsPage : TalvabexContentPage<FlashCardsViewModel>
{
	#region Members and Construction

	/// <summary>
	/// Keeps track of the index position of the previous Flash Card animation
	/// </summary>
	private int _currentCardIndexPosition = -1;

	/// <summary>
	/// Constructor
	/// </summary>
	public FlashCardsPage()
	{
		InitializeComponent();

		// Setting up the Position Changed event to know whenever the animations change
		AnimationCarouselView.PositionChanged += OnAnimationCarouselViewPositionSelected;
	}

	#endregion

	#region Overrides

	/// <summary>
	/// Playback starts here rather than in the constructor because ViewModel is needed to reach the
	/// cards.
	/// </summary>
	protected override void OnViewModelSet()
	{
		base.OnViewModelSet();

		// Start playing the first Flash Card animation
		StartPlayingFirstFlashCard();
	}

	public override void Stop()
	{
		base.Stop();

		// Removing the Event Subscription to avoid memory leaks
		AnimationCarouselView.PositionChanged -= OnAnimationCarouselViewPositionSelected;
	}

	#endregion

	#region Event Handling

	/// <summary>
	/// Will play the correct Flash Card animation based on the position that is changing (and knows when to stop)
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnAnimationCarouselViewPositionSelected(object? sender, PositionChangedEventArgs e)
	{
		// Going through all of the Flash Cards, so that only one plays at a time
		for (int i = 0; i < ViewModel.FlashCards.Count; i++)
		{
			// Every card but the one at the new position is turned off, so a fast swipe never
			// leaves two animations playing.
			ViewModel.FlashCards[i].IsPlaying = (i == e.CurrentPosition);
		}

		var currentCardIndexPosition = e.CurrentPosition;

		// Setting the visibility of the Skip and Continue buttons based on the current position of the card
		if (currentCardIndexPosition == ViewModel.FlashCards.Count - 1)
		{
			// Set it to the last position in the view
			ViewModel.ContinueButtonVisible = true;
			// Continue is enabled only while the last card shows, so it cannot be tapped from an
			// earlier card.
			ViewModel.ContinueButtonEnabled = true;
			ViewModel.SkipButtonVisible = false;
		}
		else
		{
			// Not in the last position in the view
			ViewModel.ContinueButtonVisible = false;
			ViewModel.ContinueButtonEnabled = false;
			ViewModel.SkipButtonVisible = true;
		}

		// Capturing info for analytics
		var currentFlashCard = ViewModel.FlashCards[currentCardIndexPosition];
		// Passes the card left, not the new one, so the left card gets its end time while the new
		// card gets its start time; -1 on the first swipe skips the end time.
		CaptureCardAnalytics(currentFlashCard, _currentCardIndexPosition);

		// Setting the current card position for the next use in case the user swipes again
		_currentCardIndexPosition = currentCardIndexPosition;
	}

	/// <summary>
	/// Capture the analytics related info to Flash Card and Flash Cards screen and set to their model objects
	/// </summary>
	private void CaptureCardAnalytics(FlashCardViewModel currentFlashCard, int previousCardIndexPosition)
	{
		// Analytics failures are logged and reported here so a swipe never fails because of them.
		try
		{
			currentFlashCard.CardViewed = true;
			currentFlashCard.ViewedStartTime = DateTime.Now;
			// The range check keeps -1 (no card seen yet) and stale positions from indexing past
			// the list.
			if (previousCardIndexPosition >= 0 && previousCardIndexPosition <= ViewModel.FlashCards.Count - 1)
			{
				ViewModel.FlashCards[previousCardIndexPosition].ViewedEndTime = DateTime.Now;
			}
		}
		catch (Exception ex)
		{
			var message = $"Error capturing Card Analytics: {Environment.NewLine}{ex}";

			MobileApp.Instance.TraceWarn(nameof(FlashCardsPage), message);

			// Report exception to analytics
			MobileApp.Instance.MobileAnalytics.ReportException(ex, null);
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Will play the first Flash Card animation
	/// </summary>
	private void StartPlayingFirstFlashCard()
	{
		// Indexing [0] throws on an empty list before the null check runs, so this expects at
		// least one card.
		if (ViewModel.FlashCards[0] != null)
		{
			ViewModel.FlashCards[0].IsPlaying = true;
		}
	}

	#endregion
}

/*
 * Keeps a carousel in step with its view model's busy state, subscribing to property changes when
 * the view model is set and unsubscribing in Stop.
 */
using System.ComponentModel;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class RecommendedMoviesView : TalvabexContentView<RecommendedMoviesViewModel>
{
	public RecommendedMoviesView()
	{
		InitializeComponent();
		// Looping starts off, and the handler below turns it on only while the view model is busy.
		this.RecommendedCarousel.Loop = false;
	}

	protected override void OnViewModelSet()
	{
		base.OnViewModelSet();
		ViewModel.PropertyChanged += ViewModel_PropertyChanged;
	}

    public override void Stop()
    {
        base.Stop();
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ViewModel.IsBusy))
        {
            if (!ViewModel.IsBusy)
            {
                // Items are assigned only once loading ends, and the source is cleared again while
                // busy.
                RecommendedCarousel.ItemsSource = ViewModel.RecommendedMoviesItems;
            }
            else
            {
                RecommendedCarousel.ItemsSource = null;
            }
            RecommendedCarousel.Loop = ViewModel.IsBusy;
        }

    }
}

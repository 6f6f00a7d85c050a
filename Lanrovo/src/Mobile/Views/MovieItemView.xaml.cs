using System.Windows.Input;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// A movie card of the movies tab. The page binds its commands and states to the item's view
/// model (MoviesPage.LoadDataTemplate); a press opens the detail, a long press the info popup.
/// </summary>
public partial class MovieItemView : ContentView
{
    public static readonly BindableProperty IsLikedProperty = BindableProperty.Create(nameof(IsLiked), typeof(bool), typeof(MovieItemView), false);
    public static readonly BindableProperty LikedMovieCommandProperty = BindableProperty.Create(nameof(LikedMovieCommand), typeof(ICommand), typeof(MovieItemView));
    public static readonly BindableProperty PressCommandProperty = BindableProperty.Create(nameof(PressCommand), typeof(ICommand), typeof(MovieItemView));
    public static readonly BindableProperty LongPressCommandProperty = BindableProperty.Create(nameof(LongPressCommand), typeof(ICommand), typeof(MovieItemView));
    public static readonly BindableProperty PlayTrailerCommandProperty = BindableProperty.Create(nameof(PlayTrailerCommand), typeof(ICommand), typeof(MovieItemView));
    public static readonly BindableProperty ShowTrailerOverlayProperty = BindableProperty.Create(nameof(ShowTrailerOverlay), typeof(bool), typeof(MovieItemView), false);

    public bool IsLiked { get => (bool)GetValue(IsLikedProperty); set => SetValue(IsLikedProperty, value); }
    public ICommand LikedMovieCommand { get => (ICommand)GetValue(LikedMovieCommandProperty); set => SetValue(LikedMovieCommandProperty, value); }
    public ICommand PressCommand { get => (ICommand)GetValue(PressCommandProperty); set => SetValue(PressCommandProperty, value); }
    public ICommand LongPressCommand { get => (ICommand)GetValue(LongPressCommandProperty); set => SetValue(LongPressCommandProperty, value); }
    public ICommand PlayTrailerCommand { get => (ICommand)GetValue(PlayTrailerCommandProperty); set => SetValue(PlayTrailerCommandProperty, value); }
    public bool ShowTrailerOverlay { get => (bool)GetValue(ShowTrailerOverlayProperty); set => SetValue(ShowTrailerOverlayProperty, value); }

    public MovieItemView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each card's view model reads its trailer and watch-list state when the card gets it.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        if (BindingContext is ViewModels.MovieItemViewModel item)
        {
            _ = item.Initialize();
        }
    }
}

/*
 * Builds the movie detail view in code instead of XAML: an image carousel with page dots, the
 * poster, title, rating and runtime, the synopsis, a hidden grid of cast, release date and genre,
 * and a hidden grid of VR details. Each element binds by property path to the binding context. The
 * constructor builds the tree before anything else, so every named field exists before a handler
 * runs. The scroll and carousel handlers fade the dots as the gallery leaves view, and the expand
 * tap toggles the view model's state and then shows the details grid from it.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using FFImageLoading.Maui;
using FFImageLoading.Transformations;
using Microsoft.Maui.Controls.Shapes;

namespace Lanrovo.Mobile.Views;

public partial class MovieDetailInfoView : TalvabexContentView<MovieDetailInfoViewModel>
{
    #region Properties
    /// <summary>
    /// Raised from OnMovieImageTapped with the tapped gallery item, just before that item's
    /// VideoCommand runs. This happens only when the item shows a trailer overlay.
    /// </summary>
    public event EventHandler<MovieImagesWithTrailersViewModel> VideoSelected;
    private CancellationTokenSource _latestGallerySwap = new();
    private MeasureService _measureService { get; }
    /// <summary>
    /// Writing this replaces the cast header text.
    /// </summary>
    public string MovieCast
    {
        // Reads and writes castLabel directly, so this works only after InitializeComponent. The
        // label's visibility still follows IsCastVisible.
        get => castLabel.Text;
        set => castLabel.Text = value;
    } 
    #endregion

    public MovieDetailInfoView()
    {
        _measureService = new MeasureService();
        // Calls the private builder below, which assigns every layout field. Until it runs those
        // fields are null.
        InitializeComponent();
        BindingContextChanged += OnBindingContextChanged;
    }

    private void OnBindingContextChanged(object sender, EventArgs e)
    {
        if (ViewModel is not null)
        {
            // Subscribes again on every binding context change and never unsubscribes, so a reused
            // view model gets one more handler each time.
            ViewModel.ExpandToggled += OnViewModelExpandToggled;
        }
    }

    private void OnViewModelExpandToggled(object sender, bool isExpanded)
    {
    }

    private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        // Dots fade only when there is more than one gallery item; with one item the opacity is
        // left as it was.
        if (ViewModel.MovieImagesWithTrailersList.Count > 1)
        {
            // Calculate the height of the MovieStillPlaceHolder
            double movieStillHeight = MovieStillPlaceHolder.Height;

            // Calculate the opacity based on scroll position
            double scrollY = e.ScrollY;
            // Fraction of the still area still visible: with height 300, scrollY 0 gives 1,
            // scrollY 150 gives 0.5, and scrollY 300 or more clamps to 0; negative overscroll
            // clamps to 1. A zero height before layout gives NaN or infinity, so this depends on
            // layout having run.
            double opacity = Math.Max(0, Math.Min(1, (movieStillHeight - scrollY) / movieStillHeight));

            // Set the opacity of the indicatorView
            indicatorView.Opacity = opacity;
        }
    }

    /// <summary>
    /// Treats the carousel position as a scroll offset, so any position of 1 or more gives opacity
    /// 0 and only the first item keeps the dots fully visible.
    /// </summary>
    private void ImagesCarousel_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
    {
        // Calculate the height of the MovieStillPlaceHolder
        double movieStillHeight = MovieStillPlaceHolder.Height;

        // Calculate the scroll position based on the current visible index
        double scrollY = ImagesCarousel.Position * movieStillHeight;

        // Calculate the opacity based on scroll position
        double opacity = Math.Max(0, Math.Min(1, (movieStillHeight - scrollY) / movieStillHeight));

        // Set the opacity of the indicatorView
        indicatorView.Opacity = opacity;
    }


    private void OnExpandToggle(object sender, TappedEventArgs e)
    {
        ViewModel.ToggleExpanded();
        // The view model holds the expanded state, so the grid is shown from it after toggling
        // rather than flipped locally.
        ExpandedMovieDetailsGrid.IsVisible = ViewModel.IsExpanded;

    }


    /// <summary>
    /// Affects only the horizontal cast scroller in the expanded details grid, not the view as a
    /// whole.
    /// </summary>
    public void SetIsScrollEnabled(bool isEnabled)
    {

        this.scrollView.IsScrollEnabled = isEnabled;

    }

    #region Layout
    /// <summary>
    /// Assigned only in InitializeComponent. MainStack becomes the view's Content.
    /// </summary>
    private Border MainStack;
    private CarouselView ImagesCarousel;
    private IndicatorView indicatorView;
    private CachedImage MovieStillPlaceHolder;
    private CachedImage MoviePoster;
    private Label MovieTitle;
    private HorizontalStackLayout RatingRuntimeStack;
    private ThemeLabel MovieRating;
    private ThemeLabel MovieRunRate;
    private ThemeLabel VRSubTitle;
    private Label MovieDesc;
    private Image ExpandedInfoImage;
    private Grid ExpandedMovieDetailsGrid;
    private ThemeLabel castLabel;
    private TalvabexScrollView scrollView;
    private Label releaseDateTitleLabel;
    private Label releaseDateLabel;
    private Label genreTitleLabel;
    private Label genreLabel;
    private Grid VRMovieDetailsGrid;
    private Label AgeTitleLabel;
    private Label AgeDescLabel;
    private Label HeightDescLabel;
    private Label VrHowDoesItWorkTitleLabel;
    private Label VRHowDoesItWorksDesc;

    /// <summary>
    /// Resources are read once while the tree is built, so replacing a dictionary entry later does
    /// not reach the properties set from it.
    /// </summary>
    private static object GetResource(string key) => Application.Current.Resources[key];

    /// <summary>
    /// In mainGrid, row 0 stacks the carousel, the dots and the placeholder still across both
    /// columns. The poster spans rows 1 and 2 in column 0, and TranslationY -60 lifts it over the
    /// gallery. The genre labels share rows 2 and 3 with the release date and sit beside it through
    /// a left margin of 198.
    /// </summary>
    private void InitializeComponent()
    {
        this.SetAppTheme(VisualElement.BackgroundColorProperty, GetResource("backgroundColor_1"), GetResource("backgroundColor_2"));

        MainStack = new Border
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(0, 0, 10, 10) },
            Style = (Style)GetResource("ShowtimeBorderDefault"),
            Padding = new Thickness(0),
            Shadow = new Shadow { Brush = Brush.Black, Offset = new Point(6, 6), Radius = 30, Opacity = 0.3f }
        };

        var mainGrid = new Grid
        {
            RowSpacing = 0,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(new GridLength(95, GridUnitType.Star))
            },
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill
        };

        // Image gallery with its page indicator
        indicatorView = new IndicatorView
        {
            Margin = new Thickness(10),
            HorizontalOptions = LayoutOptions.Center,
            IndicatorSize = 7,
            VerticalOptions = LayoutOptions.End
        };

        ImagesCarousel = new CarouselView
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill,
            Margin = new Thickness(0),
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            IndicatorView = indicatorView,
            Position = 0,
            Loop = false,
            ItemTemplate = new DataTemplate(LoadMovieImageTemplate)
        };
        Grid.SetRow(ImagesCarousel, 0);
        Grid.SetColumn(ImagesCarousel, 0);
        Grid.SetColumnSpan(ImagesCarousel, 2);
        ImagesCarousel.SetBinding(ItemsView.ItemsSourceProperty, "MovieImagesWithTrailersList");
        mainGrid.Children.Add(ImagesCarousel);

        Grid.SetRow(indicatorView, 0);
        Grid.SetColumn(indicatorView, 0);
        Grid.SetColumnSpan(indicatorView, 2);
        indicatorView.SetAppTheme(IndicatorView.IndicatorColorProperty, GetResource("underlineColor"), GetResource("lightGray"));
        indicatorView.SetBinding(VisualElement.IsVisibleProperty, "ShowCarouselIndicators");
        indicatorView.SetAppTheme(IndicatorView.SelectedIndicatorColorProperty, GetResource("lightGray"), GetResource("darkWhite"));
        mainGrid.Children.Add(indicatorView);

        MovieStillPlaceHolder = new CachedImage
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(MovieStillPlaceHolder, 0);
        Grid.SetColumn(MovieStillPlaceHolder, 0);
        Grid.SetColumnSpan(MovieStillPlaceHolder, 2);
        mainGrid.Children.Add(MovieStillPlaceHolder);

        // Poster
        MoviePoster = new CachedImage
        {
            Margin = new Thickness(20, 0),
            TranslationY = -60,
            HeightRequest = 120,
            Aspect = Aspect.AspectFit,
            BitmapOptimizations = true,
            HorizontalOptions = LayoutOptions.Start,
            RetryCount = 3,
            VerticalOptions = LayoutOptions.Start,
            WidthRequest = 80,
            Shadow = new Shadow { Brush = Brush.Black, Offset = new Point(6, 6), Radius = 6, Opacity = 0.3f }
        };
        Grid.SetRow(MoviePoster, 1);
        Grid.SetRowSpan(MoviePoster, 2);
        Grid.SetColumn(MoviePoster, 0);
        MoviePoster.SetAppTheme(CachedImage.ErrorPlaceholderProperty, GetResource("posterPlaceholder_1"), GetResource("posterPlaceholder_2"));
        MoviePoster.SetAppTheme(CachedImage.LoadingPlaceholderProperty, GetResource("posterPlaceholder_1"), GetResource("posterPlaceholder_2"));
        MoviePoster.SetBinding(CachedImage.SourceProperty, "Movie.HiResMoviePosterUrl");
        MoviePoster.Transformations.Add(new CornersTransformation
        {
            BottomLeftCornerSize = 4,
            BottomRightCornerSize = 4,
            CornersTransformType = CornerTransformType.AllRounded,
            CropHeightRatio = 0,
            CropWidthRatio = 0,
            TopLeftCornerSize = 4,
            TopRightCornerSize = 4
        });
        mainGrid.Children.Add(MoviePoster);

        // Title, rating and runtime
        var titleStack = new VerticalStackLayout
        {
            Margin = new Thickness(0, 14, 0, 0),
            HorizontalOptions = LayoutOptions.Fill,
            Spacing = 5
        };
        Grid.SetRow(titleStack, 1);
        Grid.SetColumn(titleStack, 1);

        MovieTitle = new Label
        {
            Style = (Style)GetResource("tl_CardHeaderLargeStyle"),
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Start,
            MaxLines = 3,
            LineBreakMode = LineBreakMode.TailTruncation
        };
        MovieTitle.SetBinding(Label.TextProperty, "MovieTitle");
        titleStack.Children.Add(MovieTitle);

        RatingRuntimeStack = new HorizontalStackLayout { Spacing = 20 };
        RatingRuntimeStack.SetBinding(VisualElement.IsVisibleProperty, "IsRuntimeStackVisible");

        MovieRating = new ThemeLabel { LabelStyle = ThemeLabelStyle.ItemTitle };
        MovieRating.SetBinding(VisualElement.IsVisibleProperty, "IsRatingVisible");
        MovieRating.SetBinding(Label.TextProperty, "MpaaRating");
        RatingRuntimeStack.Children.Add(MovieRating);

        MovieRunRate = new ThemeLabel { LabelStyle = ThemeLabelStyle.ItemTitle };
        MovieRunRate.SetBinding(VisualElement.IsVisibleProperty, "IsRuntimeVisible");
        MovieRunRate.SetBinding(Label.TextProperty, "RunTime");
        RatingRuntimeStack.Children.Add(MovieRunRate);

        titleStack.Children.Add(RatingRuntimeStack);
        mainGrid.Children.Add(titleStack);

        // Synopsis and expandable details
        var detailsStack = new VerticalStackLayout { VerticalOptions = LayoutOptions.Start };
        Grid.SetRow(detailsStack, 2);
        Grid.SetColumn(detailsStack, 0);
        Grid.SetColumnSpan(detailsStack, 2);

        VRSubTitle = new ThemeLabel
        {
            VerticalOptions = LayoutOptions.Start,
            Margin = new Thickness(20, 0, 0, 0),
            IsVisible = false,
            LabelStyle = ThemeLabelStyle.ItemTitle
        };
        VRSubTitle.SetBinding(Label.TextProperty, "VRSubTitle");
        detailsStack.Children.Add(VRSubTitle);

        MovieDesc = new Label
        {
            VerticalOptions = LayoutOptions.Start,
            Margin = new Thickness(20, 10, 20, 15),
            LineBreakMode = LineBreakMode.TailTruncation,
            MaxLines = 3,
            MinimumHeightRequest = 10,
            LineHeight = 1.5,
            Style = (Style)GetResource("tl_MovieSynopsisStyle")
        };
        MovieDesc.SetBinding(VisualElement.IsVisibleProperty, "IsSynopsisVisible");
        MovieDesc.SetBinding(Label.TextProperty, "Synopsis");
        detailsStack.Children.Add(MovieDesc);

        ExpandedInfoImage = new Image
        {
            Margin = new Thickness(0, 0, 0, 12),
            HorizontalOptions = LayoutOptions.Fill
        };
        ExpandedInfoImage.SetAppTheme(Image.SourceProperty, GetResource("downArrowImage_1"), GetResource("downArrowImage_2"));
        var expandTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        expandTap.Tapped += OnExpandToggle;
        ExpandedInfoImage.GestureRecognizers.Add(expandTap);
        detailsStack.Children.Add(ExpandedInfoImage);

        ExpandedMovieDetailsGrid = new Grid
        {
            IsVisible = false,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star)
            },
            RowDefinitions =
            {
                new RowDefinition(new GridLength(20)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(22)),
                new RowDefinition(GridLength.Auto)
            }
        };

        castLabel = new ThemeLabel
        {
            Margin = new Thickness(20, 0, 20, 0),
            LabelStyle = ThemeLabelStyle.Header,
            Text = "Cast"
        };
        Grid.SetRow(castLabel, 0);
        castLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCastVisible");
        ExpandedMovieDetailsGrid.Children.Add(castLabel);

        scrollView = new TalvabexScrollView
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            Orientation = ScrollOrientation.Horizontal
        };
        Grid.SetRow(scrollView, 1);
        scrollView.SetBinding(VisualElement.IsVisibleProperty, "IsCastVisible");

        var castStack = new HorizontalStackLayout
        {
            Padding = new Thickness(20, 10, 20, 30),
            Spacing = 15,
            VerticalOptions = LayoutOptions.Start
        };
        castStack.SetBinding(BindableLayout.ItemsSourceProperty, "Movie.CastMembers");
        castStack.SetBinding(VisualElement.IsVisibleProperty, "IsCastVisible");
        BindableLayout.SetItemTemplate(castStack, new DataTemplate(LoadCastMemberTemplate));
        scrollView.Content = castStack;
        ExpandedMovieDetailsGrid.Children.Add(scrollView);

        releaseDateTitleLabel = new Label
        {
            Margin = new Thickness(20, 0, 0, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)GetResource("sectionHeaderStyle"),
            Text = "Release Date"
        };
        Grid.SetRow(releaseDateTitleLabel, 2);
        releaseDateTitleLabel.SetBinding(VisualElement.IsVisibleProperty, "MovieReleaseDateIsVisible");
        ExpandedMovieDetailsGrid.Children.Add(releaseDateTitleLabel);

        releaseDateLabel = new Label
        {
            Margin = new Thickness(20, 0, 0, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)GetResource("smallTextStyle")
        };
        Grid.SetRow(releaseDateLabel, 3);
        releaseDateLabel.SetBinding(VisualElement.IsVisibleProperty, "MovieReleaseDateIsVisible");
        releaseDateLabel.SetBinding(Label.TextProperty, "MovieReleaseDate");
        ExpandedMovieDetailsGrid.Children.Add(releaseDateLabel);

        genreTitleLabel = new Label
        {
            Margin = new Thickness(198, 0, 20, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)GetResource("sectionHeaderStyle"),
            Text = "Genre"
        };
        Grid.SetRow(genreTitleLabel, 2);
        genreTitleLabel.SetBinding(VisualElement.IsVisibleProperty, "MovieGenreIsVisible");
        ExpandedMovieDetailsGrid.Children.Add(genreTitleLabel);

        genreLabel = new Label
        {
            Margin = new Thickness(198, 0, 20, 39),
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)GetResource("smallTextStyle"),
            LineBreakMode = LineBreakMode.WordWrap
        };
        Grid.SetRow(genreLabel, 3);
        genreLabel.SetBinding(VisualElement.IsVisibleProperty, "MovieGenreIsVisible");
        genreLabel.SetBinding(Label.TextProperty, "Genres");
        ExpandedMovieDetailsGrid.Children.Add(genreLabel);

        detailsStack.Children.Add(ExpandedMovieDetailsGrid);

        // VR attraction details
        VRMovieDetailsGrid = new Grid
        {
            IsVisible = false,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(20)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(50)),
                new RowDefinition(GridLength.Auto)
            }
        };

        AgeTitleLabel = new Label
        {
            Margin = new Thickness(20, 0, 0, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)GetResource("sectionHeaderStyle"),
            Text = "Age Restriction"
        };
        Grid.SetRow(AgeTitleLabel, 0);
        VRMovieDetailsGrid.Children.Add(AgeTitleLabel);

        AgeDescLabel = new Label
        {
            Margin = new Thickness(20, 10, 0, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)GetResource("smallTextStyle"),
            Text = "Ages 10+"
        };
        Grid.SetRow(AgeDescLabel, 1);
        VRMovieDetailsGrid.Children.Add(AgeDescLabel);

        HeightDescLabel = new Label
        {
            Margin = new Thickness(90, 10, 0, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)GetResource("smallTextStyle"),
            Text = "48 Minimun Height"
        };
        Grid.SetRow(HeightDescLabel, 1);
        VRMovieDetailsGrid.Children.Add(HeightDescLabel);

        VrHowDoesItWorkTitleLabel = new Label
        {
            Margin = new Thickness(20, 30, 0, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)GetResource("sectionHeaderStyle"),
            Text = "How Does It Work?"
        };
        Grid.SetRow(VrHowDoesItWorkTitleLabel, 2);
        VrHowDoesItWorkTitleLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVRHowItWorksVisible");
        VRMovieDetailsGrid.Children.Add(VrHowDoesItWorkTitleLabel);

        VRHowDoesItWorksDesc = new Label
        {
            Margin = new Thickness(20, 10, 20, 20),
            LineBreakMode = LineBreakMode.WordWrap,
            LineHeight = 1.5,
            MaxLines = 6,
            Style = (Style)GetResource("smallTextStyle")
        };
        Grid.SetRow(VRHowDoesItWorksDesc, 3);
        VRHowDoesItWorksDesc.SetBinding(VisualElement.IsVisibleProperty, "IsVRHowItWorksVisible");
        VRHowDoesItWorksDesc.SetBinding(Label.TextProperty, "VRHowDoesItWorksDesc");
        VRMovieDetailsGrid.Children.Add(VRHowDoesItWorksDesc);

        detailsStack.Children.Add(VRMovieDetailsGrid);
        mainGrid.Children.Add(detailsStack);

        MainStack.Content = mainGrid;
        Content = MainStack;
    }
    #endregion

}

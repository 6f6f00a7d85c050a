/*
 * Builds the trailer page in code. It holds a busy indicator, a player area and a movie metadata
 * section. The player area shows either a web view or a media element, depending on
 * WebViewEnabled. The metadata section has a poster, a title, theater showtimes, advance-ticket
 * text and a details button. Every value is bound by property name to the view model, and styles
 * and theme colors are looked up by resource key.
 */
using System.Diagnostics.CodeAnalysis;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Views;
using FFImageLoading.Maui;
using FFImageLoading.Transformations;
using Colors = Microsoft.Maui.Graphics.Colors;
using MauiControls = Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class PlayYouTubeVideoPage : TalvabexContentPage<PlayYouTubeVideoViewModel>
{
    MediaElement mediaElement;
    CachedImage MoviePoster;
    Label MovieTitle;
    HorizontalStackLayout RatingRuntimeStack;
    ThemeLabel MovieRating;
    ThemeLabel MovieRunRate;
    ThemeLabel TheaterName;
    CollectionView Showtimes;

    public PlayYouTubeVideoPage(PlayYouTubeVideoViewModel viewModel) :
        base(viewModel)
    {
        InitializeComponent();
        // This runs after InitializeComponent, so it replaces the theme-bound background set
        // there; in dark theme the page is black.
        BackgroundColor = DeviceThemeIsDark() ? Colors.Black : FindStaticResource("backgroundColor_1") as Microsoft.Maui.Graphics.Color;

        RegisterToolbarIcons();
        ResetFocusOnPop = false;

        mediaElement.MediaOpened += MediaElement_OnMediaOpened;
    }

    /// <summary>
    /// Tells nullable analysis that these eight fields are assigned here, so the constructor can
    /// use mediaElement without a null check.
    /// </summary>
    [MemberNotNull(nameof(mediaElement), nameof(MoviePoster), nameof(MovieTitle), nameof(RatingRuntimeStack),
        nameof(MovieRating), nameof(MovieRunRate), nameof(TheaterName), nameof(Showtimes))]
    void InitializeComponent()
    {
        Unloaded += PlayYouTubeVideoPage_Unloaded;
        this.SetAppTheme(BackgroundColorProperty, FindStaticResource("backgroundColor_1"), FindStaticResource("backgroundColor_2"));

        var invertedBool = FindStaticResource("InvertedBool") as IValueConverter;

        var busyIndicator = new ActivityIndicator
        {
            HeightRequest = 80,
            WidthRequest = 80,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(busyIndicator, 1);
        Grid.SetColumn(busyIndicator, 0);
        busyIndicator.SetAppTheme(ActivityIndicator.ColorProperty, FindStaticResource("lanrovoRedColor"), FindStaticResource("lightGray"));
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

        var webView = new WebView
        {
            HeightRequest = 300,
            WidthRequest = 400,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Colors.Black
        };
        webView.SetBinding(IsVisibleProperty, "WebViewEnabled");
        webView.SetBinding(WebView.SourceProperty, "WebViewSource");

        mediaElement = new MediaElement
        {
            HeightRequest = 300,
            WidthRequest = 400,
            Aspect = Aspect.AspectFit,
            ShouldShowPlaybackControls = true,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            StyleId = "mediaElement"
        };
        Grid.SetRow(mediaElement, 0);
        mediaElement.SetBinding(IsVisibleProperty, new Binding("WebViewEnabled", converter: invertedBool));
        mediaElement.SetBinding(IsEnabledProperty, new Binding("WebViewEnabled", converter: invertedBool));
        mediaElement.SetBinding(MediaElement.SourceProperty, "Source");
        mediaElement.MediaOpened += MediaElement_OnMediaOpened;

        var playerGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(playerGrid, 0);
        playerGrid.Children.Add(webView);
        playerGrid.Children.Add(mediaElement);

        MoviePoster = new CachedImage
        {
            Margin = new Thickness(0, 0, 20, 20),
            Aspect = Aspect.AspectFit,
            BitmapOptimizations = true,
            HorizontalOptions = LayoutOptions.Start,
            RetryCount = 3,
            WidthRequest = 80,
            StyleId = "MoviePoster",
            Shadow = new Shadow
            {
                Brush = Brush.Black,
                Offset = new Point(6, 6),
                Radius = 6,
                Opacity = 0.3f
            }
        };
        Grid.SetRow(MoviePoster, 0);
        Grid.SetColumn(MoviePoster, 0);
        MoviePoster.SetAppTheme(CachedImage.ErrorPlaceholderProperty, FindStaticResource("posterPlaceholder_1"), FindStaticResource("posterPlaceholder_2"));
        MoviePoster.SetAppTheme(CachedImage.LoadingPlaceholderProperty, FindStaticResource("posterPlaceholder_1"), FindStaticResource("posterPlaceholder_2"));
        MoviePoster.SetBinding(CachedImage.SourceProperty, "MovieInfo.HiResMoviePosterUrl");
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

        MovieTitle = new Label
        {
            Style = FindStaticResource("tl_CardHeaderLargeStyle") as Style,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            LineBreakMode = LineBreakMode.TailTruncation,
            MaxLines = 3,
            StyleId = "MovieTitle"
        };
        MovieTitle.SetBinding(Label.TextProperty, "MovieInfo.Title");

        MovieRating = new ThemeLabel
        {
            LabelStyle = ThemeLabelStyle.BodyText,
            StyleId = "MovieRating"
        };
        MovieRating.SetBinding(Label.TextProperty, "MovieInfo.MpaaRating");

        MovieRunRate = new ThemeLabel
        {
            LabelStyle = ThemeLabelStyle.BodyText,
            StyleId = "MovieRunRate"
        };
        MovieRunRate.SetBinding(Label.TextProperty, "MovieRuntime");

        RatingRuntimeStack = new HorizontalStackLayout
        {
            VerticalOptions = LayoutOptions.End,
            Spacing = 20,
            StyleId = "RatingRuntimeStack"
        };
        RatingRuntimeStack.Children.Add(MovieRating);
        RatingRuntimeStack.Children.Add(MovieRunRate);

        var titleStack = new VerticalStackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Start,
            Spacing = 20
        };
        Grid.SetRow(titleStack, 0);
        Grid.SetColumn(titleStack, 1);
        titleStack.Children.Add(MovieTitle);
        titleStack.Children.Add(RatingRuntimeStack);

        var movieGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) }
        };
        Grid.SetRow(movieGrid, 0);
        movieGrid.Children.Add(MoviePoster);
        movieGrid.Children.Add(titleStack);

        var startingSoonLabel = new ThemeLabel
        {
            Margin = new Thickness(0, 10, 0, 10),
            LabelStyle = ThemeLabelStyle.BodyText,
            Text = "Starting Soon At"
        };

        TheaterName = new ThemeLabel
        {
            Style = FindStaticResource("tl_CardHeaderLargeStyle") as Style,
            StyleId = "TheaterName"
        };
        TheaterName.SetBinding(Label.TextProperty, "Theater.Name");

        Showtimes = new CollectionView
        {
            HeightRequest = 60,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            Margin = new Thickness(0, 10, 0, 0),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            ItemsLayout = LinearItemsLayout.Horizontal,
            ItemTemplate = new DataTemplate(LoadDataTemplate),
            StyleId = "Showtimes"
        };
        Showtimes.SetBinding(ItemsView.ItemsSourceProperty, "Showtimes");

        var theaterStack = new VerticalStackLayout();
        Grid.SetRow(theaterStack, 1);
        theaterStack.SetBinding(IsVisibleProperty, "ShowTheatre");
        theaterStack.Children.Add(startingSoonLabel);
        theaterStack.Children.Add(TheaterName);
        theaterStack.Children.Add(Showtimes);

        var futureTitleLabel = new Label
        {
            Style = FindStaticResource("tl_HeaderStyle") as Style,
            MaxLines = 2,
            LineBreakMode = LineBreakMode.TailTruncation,
            Margin = new Thickness(5, 10, 0, 10)
        };
        futureTitleLabel.SetBinding(Label.TextProperty, "FutureShowtimesTitle");

        var ticketIcon = new Image
        {
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetColumn(ticketIcon, 0);
        Grid.SetRow(ticketIcon, 0);
        ticketIcon.SetAppTheme(Image.SourceProperty, FindStaticResource("ticketIcon_1"), FindStaticResource("ticketIcon_2"));

        var futureDescriptionLabel = new Label
        {
            Style = FindStaticResource("tl_SubtitleStyle") as Style,
            VerticalOptions = LayoutOptions.Fill,
            MaxLines = 3,
            LineBreakMode = LineBreakMode.TailTruncation
        };
        Grid.SetColumn(futureDescriptionLabel, 1);
        Grid.SetRow(futureDescriptionLabel, 0);
        futureDescriptionLabel.SetBinding(Label.TextProperty, "FutureShowtimesDescription");

        var futureGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Fill,
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(10, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(90, GridUnitType.Star))
            }
        };
        futureGrid.Children.Add(ticketIcon);
        futureGrid.Children.Add(futureDescriptionLabel);

        var advanceTicketsStack = new VerticalStackLayout
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(advanceTicketsStack, 1);
        advanceTicketsStack.SetBinding(IsVisibleProperty, "ShowAdvanceTickets");
        advanceTicketsStack.Children.Add(futureTitleLabel);
        advanceTicketsStack.Children.Add(futureGrid);

        var movieDetailsButton = new Button
        {
            MinimumWidthRequest = 250,
            LineBreakMode = LineBreakMode.WordWrap,
            Margin = new Thickness(20, 20, 20, 30),
            Style = FindStaticResource("primaryButtonStyle") as Style,
            CornerRadius = 22
        };
        Grid.SetRow(movieDetailsButton, 2);
        Grid.SetColumnSpan(movieDetailsButton, 2);
        movieDetailsButton.SetBinding(Button.TextProperty, "BtnText");
        movieDetailsButton.SetBinding(IsEnabledProperty, new Binding("IsBusy", converter: invertedBool));
        movieDetailsButton.SetBinding(Button.CommandProperty, "NavigateToMovieDetailsCommand");

        var metadataGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
            Margin = new Thickness(20)
        };
        Grid.SetRow(metadataGrid, 1);
        metadataGrid.SetBinding(IsVisibleProperty, "HasMovieMetadata");
        metadataGrid.Children.Add(movieGrid);
        metadataGrid.Children.Add(theaterStack);
        metadataGrid.Children.Add(advanceTicketsStack);
        metadataGrid.Children.Add(movieDetailsButton);

        var rootGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) }
        };
        rootGrid.Children.Add(busyIndicator);
        rootGrid.Children.Add(playerGrid);
        rootGrid.Children.Add(metadataGrid);

        Content = new ScrollView
        {
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Fill,
            Content = rootGrid
        };
    }

    /// <summary>
    /// Page resources win over application resources. A key found in neither gives null, and the as
    /// casts then yield a null style or color.
    /// </summary>
    object? FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            return appValue;

        return null;
    }

    void MediaElement_OnMediaOpened(object? sender, EventArgs e)
    {
    }

    protected override void OnDisappearing()
    {
        ViewModel.CancelAllNetworkOperations();
        mediaElement.MediaOpened -= MediaElement_OnMediaOpened;
        // Clearing the source unloads the current media, so nothing keeps playing once the page is
        // gone.
        mediaElement.Source = null;
        NavService.PlayingMovieTrailer = false;
        
        base.OnDisappearing();
    }
    void PlayYouTubeVideoPage_Unloaded(object? sender, EventArgs e)
    {
    }
}

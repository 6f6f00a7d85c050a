/*
 * Builds the watch-list page and, in code, the view for each watch-list row. Each row is a swipe
 * view whose red delete item sends the row's movie to the view model's
 * AddRemoveFromWatchListCommand with IsWatchList false. Tapping the row's grid runs
 * MovieDetailsCommand, which is read from the binding context of the element named
 * wlCollectionView. Colours, images, styles and the runtime converter are looked up by key through
 * FindResource, which checks root's resources first and then the application's.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using FFImageLoading.Maui;
using FFImageLoading.Transformations;
using Microsoft.Maui.Controls.Internals;
using System.Diagnostics;

namespace Lanrovo.Mobile.Views;

public partial class WatchListPage : TalvabexContentPage<WatchListViewModel>
{
	public WatchListPage()
	{
		InitializeComponent();
	}

    public async void SwipeItem_Clicked(object? sender, EventArgs e)
    {
        Debug.WriteLine($"SENDER: {((MenuItem)sender).Text}");
        // Throws if the sender is null, so the command below always gets a swipe item.
        var swipeItem = ((Microsoft.Maui.Controls.SwipeItem?)sender) ?? throw new Exception("SwipeItem_Clicked sender = null");
        // The swipe item's CommandParameter must be a MovieMetaData; any other value, or null,
        // throws here instead of sending an empty id.
        var movie = ((Microsoft.Maui.Controls.MenuItem)swipeItem).CommandParameter as MovieMetaData ?? throw new Exception("movie == null");
        await ViewModel.AddRemoveFromWatchListCommand.ExecuteAsync(new MovieCommandParameter()
        {
            UmbracoMovieContentId = movie.UmbracoMovieContentId,
            IsWatchList = false
        });
    }

    private sealed partial class WatchListItemTemplate
    {
        /// <summary>
        /// Builds the views for one row: a vertical stack holding a swipe view that wraps the
        /// content grid, followed by a separator line. Each call creates its own NameScope, so
        /// every row can register the names ViewStack and ContentGrid without clashing with other
        /// rows.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var viewStack = new VerticalStackLayout();
            var nameScope = new NameScope();
            NameScope.SetNameScope(viewStack, nameScope);
            ((INameScope)nameScope).RegisterName("ViewStack", viewStack);
            // StyleId falls back to the registered name only when nothing has set it already.
            if (viewStack.StyleId == null)
                viewStack.StyleId = "ViewStack";
            // The first value is used in the light theme and the second in the dark theme.
            // FindResource throws on a missing key, so a single missing resource stops the whole
            // row from being built.
            viewStack.SetAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("backgroundColor_1"), FindResource("backgroundColor_2"));

            var deleteItem = new SwipeItem
            {
                BackgroundColor = Colors.Red
            };
            // Each row subscribes root's SwipeItem_Clicked to its own delete item.
            deleteItem.Clicked += root.SwipeItem_Clicked;
            deleteItem.SetValue(MenuItem.IconImageSourceProperty, FindResource("swipeDeleteImage"));

            // Reveal keeps the row content in place while the item is uncovered, and Close shuts
            // the swipe again once the item is invoked.
            var swipeItems = new SwipeItems
            {
                Mode = SwipeMode.Reveal,
                SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
            };
            swipeItems.Add(deleteItem);

            var swipeView = new SwipeView
            {
                Margin = new Thickness(20, 0, 20, 0),
                RightItems = swipeItems
            };

            // Column 0 sizes to the poster and column 1 takes the remaining width. The three auto
            // rows hold the title, the rating and runtime, and the show-time text.
            var contentGrid = new Grid
            {
                ColumnSpacing = 20,
                RowSpacing = 5,
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star)
                },
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };
            ((INameScope)nameScope).RegisterName("ContentGrid", contentGrid);
            if (contentGrid.StyleId == null)
                contentGrid.StyleId = "ContentGrid";
            contentGrid.SetAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("backgroundColor_1"), FindResource("backgroundColor_2"));

            var tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The row's own binding context is its item, so the command is reached through the
            // collection view's BindingContext.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.MovieDetailsCommand", source: root.FindByName("wlCollectionView")));
            // "." passes the bound item itself as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            contentGrid.GestureRecognizers.Add(tapGesture);

            // The 50 by 75 size gives a 2:3 poster, and DownsampleToViewSize decodes the image at
            // that size instead of the full source size.
            var posterImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                DownsampleToViewSize = true,
                HeightRequest = 75,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(posterImage, 0);
            // Spanning all three rows keeps the poster beside the title, details and show-time
            // lines.
            Grid.SetRowSpan(posterImage, 3);
            Grid.SetColumn(posterImage, 0);
            posterImage.SetAppTheme<object>(CachedImage.ErrorPlaceholderProperty, FindResource("posterPlaceholder_1"), FindResource("posterPlaceholder_2"));
            posterImage.SetAppTheme<object>(CachedImage.LoadingPlaceholderProperty, FindResource("posterPlaceholder_1"), FindResource("posterPlaceholder_2"));
            posterImage.SetBinding(CachedImage.SourceProperty, "HiResMoviePosterUrl");
            posterImage.Transformations.Add(new CornersTransformation
            {
                BottomLeftCornerSize = 4,
                BottomRightCornerSize = 4,
                TopLeftCornerSize = 4,
                TopRightCornerSize = 4,
                CornersTransformType = CornerTransformType.AllRounded,
                CropHeightRatio = 0,
                CropWidthRatio = 0
            });
            contentGrid.Children.Add(posterImage);

            // Long titles wrap to at most two lines and then end in an ellipsis.
            var titleLabel = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetValue(VisualElement.StyleProperty, FindResource("smallBoldTextStyle"));
            titleLabel.SetBinding(Label.TextProperty, "Title");
            contentGrid.Children.Add(titleLabel);

            var detailsStack = new HorizontalStackLayout
            {
                Spacing = 20,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(detailsStack, 1);
            Grid.SetColumn(detailsStack, 1);

            var ratingLabel = new Label();
            ratingLabel.SetValue(VisualElement.StyleProperty, FindResource("tinyTextStyle"));
            ratingLabel.SetBinding(Label.TextProperty, "MpaaRating");
            detailsStack.Children.Add(ratingLabel);

            var runTimeLabel = new Label();
            runTimeLabel.SetValue(VisualElement.StyleProperty, FindResource("tinyTextStyle"));
            // The converter resource is cast to IValueConverter, so a resource of any other type
            // throws InvalidCastException.
            runTimeLabel.SetBinding(Label.TextProperty, new Binding("RunTime", converter: (IValueConverter)FindResource("RuntimeConverter")));
            detailsStack.Children.Add(runTimeLabel);

            contentGrid.Children.Add(detailsStack);

            var showTimeLabel = new Label
            {
                FontSize = 11,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(showTimeLabel, 2);
            Grid.SetColumn(showTimeLabel, 1);
            showTimeLabel.SetValue(VisualElement.StyleProperty, FindResource("smallBoldTextStyle"));
            showTimeLabel.SetBinding(Label.TextProperty, "ShowTimeInfo");
            contentGrid.Children.Add(showTimeLabel);

            swipeView.Content = contentGrid;
            viewStack.Children.Add(swipeView);

            viewStack.Children.Add(new SeparatorLine
            {
                Margin = new Thickness(10)
            });

            return viewStack;
        }

        /// <summary>
        /// Resolves a key the way a StaticResource would: root's resources first, then the
        /// application's. If Application.Current is null, the comparison with true fails and the
        /// key is reported as not found.
        /// </summary>
        private object FindResource(string key)
        {
            if (root.Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources.TryGetValue(key, out value) == true)
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}

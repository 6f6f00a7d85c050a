/*
 * Builds the search page's whole view tree in code and binds it by path to the page's binding
 * context: a search bar, a separator, an instructions panel and a scrolling results area. The
 * instructions panel and the results area bind to the same ShowSearchInstructions flag, the
 * results area through the InvertedBool converter, so only one of them is visible at a time. Each
 * result section is assembled from the small factory methods at the bottom, and their paths all
 * start at SearchResultsViewModel. Images, styles and the converter are fetched through
 * GetResource while the tree is built, so a missing key yields null at that moment.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class OmniSearchPage : TalvabexContentPage<OmniSearchViewModel>
{
	/// <summary>
	/// The entry's binding context is SearchTerm, not the page view model.
	/// </summary>
	TalvabexEntryView searchTermEntry;
	Image clearImage;
	Image searchImage;
	VerticalStackLayout SearchInstructionsLayout;
	Image searchImageLg;
	/// <summary>
	/// Each section layout binds its own visibility flag, so the divider, heading, list and View
	/// All link of a section hide together.
	/// </summary>
	VerticalStackLayout moviesLayout;
	VerticalStackLayout theatersLayout;
	VerticalStackLayout rewardsLayout;
	VerticalStackLayout contentPagesLayout;
	VerticalStackLayout citiesLayout;

	public OmniSearchPage(OmniSearchViewModel viewModel) : base(viewModel)
	{
		InitializeComponent();
	}
	
	/// <summary>
	/// Only the entry's text is cleared; the empty-text trigger then hides this clear icon until
	/// text is typed again.
	/// </summary>
	void ClearSearchEntry(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs args)
	{
		searchTermEntry.Text = string.Empty;
	}

	/// <summary>
	/// The order children are added sets the on-screen order of the result sections; the total
	/// count always comes first and the empty-result message last.
	/// </summary>
	void InitializeComponent()
	{
		this.SetBinding(Page.TitleProperty, "Title");
		HideSoftInputOnTapped = true;

		var rootGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(new GridLength(75, GridUnitType.Star))
			},
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
			VerticalOptions = LayoutOptions.Fill,
			Margin = new Thickness(20)
		};
		rootGrid.SetAppTheme<object>(VisualElement.BackgroundColorProperty, GetResource("backgroundColor_1"), GetResource("backgroundColor_2"));

		var searchBarGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(80, GridUnitType.Star)),
				new ColumnDefinition(new GridLength(10, GridUnitType.Star)),
				new ColumnDefinition(new GridLength(10, GridUnitType.Star))
			},
			ColumnSpacing = 2,
			RowDefinitions = { new RowDefinition(GridLength.Auto) }
		};
		Grid.SetRow(searchBarGrid, 0);
		Grid.SetColumn(searchBarGrid, 0);

		searchTermEntry = new TalvabexEntryView
		{
			Margin = new Thickness(2),
			AutomationId = "searchTermEntry",
			StyleId = "searchTermEntry",
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetRow(searchTermEntry, 0);
		Grid.SetColumn(searchTermEntry, 0);
		searchTermEntry.SetBinding(BindableObject.BindingContextProperty, "SearchTerm");
		searchTermEntry.SetValue(TalvabexEntryView.PlaceholderTextProperty, "Search");
		searchBarGrid.Children.Add(searchTermEntry);

		clearImage = new Image
		{
			AutomationId = "ClearImage",
			StyleId = "clearImage",
			HeightRequest = 24,
			WidthRequest = 24,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetRow(clearImage, 0);
		Grid.SetColumn(clearImage, 1);
		clearImage.SetValue(Image.SourceProperty, GetResource("ic_clear"));
		var clearTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		clearTap.Tapped += ClearSearchEntry;
		clearImage.GestureRecognizers.Add(clearTap);
		var emptySearchTrigger = new DataTrigger(typeof(Image))
		{
			Binding = new Binding("Text.Length", source: searchTermEntry),
			Value = "0"
		};
		emptySearchTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
		clearImage.Triggers.Add(emptySearchTrigger);
		searchBarGrid.Children.Add(clearImage);

		searchImage = new Image
		{
			AutomationId = "SearchImage",
			StyleId = "searchImage",
			HeightRequest = 24,
			WidthRequest = 24,
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetRow(searchImage, 0);
		Grid.SetColumn(searchImage, 2);
		searchImage.SetAppTheme<object>(Image.SourceProperty, GetResource("omniSearchImage_1"), GetResource("omniSearchImage_2"));
		var searchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "PerformSearchCommand");
		searchImage.GestureRecognizers.Add(searchTap);
		searchBarGrid.Children.Add(searchImage);

		rootGrid.Children.Add(searchBarGrid);

		var separator = new SeparatorLine();
		Grid.SetRow(separator, 1);
		Grid.SetColumn(separator, 0);
		rootGrid.Children.Add(separator);

		SearchInstructionsLayout = new VerticalStackLayout { StyleId = "SearchInstructionsLayout" };
		Grid.SetRow(SearchInstructionsLayout, 2);
		Grid.SetColumn(SearchInstructionsLayout, 0);
		SearchInstructionsLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowSearchInstructions");

		searchImageLg = new Image
		{
			Margin = new Thickness(0, 55, 0, 0),
			AutomationId = "SearchImageLg",
			StyleId = "searchImageLg",
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		searchImageLg.SetAppTheme<object>(Image.SourceProperty, GetResource("omniSearchImage_1"), GetResource("omniSearchImage_2"));
		SearchInstructionsLayout.Children.Add(searchImageLg);

		var instructionsLabel = new ThemeLabel
		{
			Margin = new Thickness(0, 40, 0, 0),
			HorizontalOptions = LayoutOptions.Center,
			LabelStyle = ThemeLabelStyle.BodyText,
			Text = "Search for movies, theatres and more"
		};
		SearchInstructionsLayout.Children.Add(instructionsLabel);

		rootGrid.Children.Add(SearchInstructionsLayout);

		var resultsScrollView = new ScrollView
		{
			Margin = new Thickness(0, 10, 0, 0),
			VerticalOptions = LayoutOptions.Fill,
			HorizontalOptions = LayoutOptions.Center,
			VerticalScrollBarVisibility = ScrollBarVisibility.Never
		};
		Grid.SetRow(resultsScrollView, 3);
		Grid.SetColumn(resultsScrollView, 0);

		var resultsLayout = new VerticalStackLayout { VerticalOptions = LayoutOptions.Fill };
		resultsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowSearchInstructions", converter: (IValueConverter)GetResource("InvertedBool")));

		var totalResultsLabel = new ThemeLabel
		{
			Margin = new Thickness(0, 20, 0, 0),
			LabelStyle = ThemeLabelStyle.BodyText
		};
		totalResultsLabel.SetBinding(VisualElement.IsVisibleProperty, "SearchResultsViewModel.ShowTotalResultsMessage");
		totalResultsLabel.SetBinding(Label.TextProperty, "SearchResultsViewModel.TotalResultsMessage");
		resultsLayout.Children.Add(totalResultsLabel);

		moviesLayout = CreateSectionLayout("moviesLayout", "SearchResultsViewModel.ShowMovieResults");
		moviesLayout.Children.Add(CreateSectionHeading("Movies"));
		moviesLayout.Children.Add(CreateResultsList("SearchResultsViewModel.MovieSearchResultPreview", new DataTemplate(LoadMovieResultTemplate), true));
		moviesLayout.Children.Add(CreateViewAllLabel("SearchResultsViewModel.ShowViewAllMovies", "SearchResultsViewModel.ViewAllMoviesCommand"));
		resultsLayout.Children.Add(moviesLayout);

		theatersLayout = CreateSectionLayout("theatersLayout", "SearchResultsViewModel.ShowTheaterResults");
		theatersLayout.Children.Add(CreateDivider(new Thickness(0, 20, 0, 20)));
		theatersLayout.Children.Add(CreateSectionHeading("Theatres"));
		theatersLayout.Children.Add(CreateResultsList("SearchResultsViewModel.TheaterSearchResultsPreview", new DataTemplate(LoadTheaterResultTemplate), true));
		theatersLayout.Children.Add(CreateViewAllLabel("SearchResultsViewModel.ShowViewAllTheaters", "SearchResultsViewModel.ViewAllTheatersCommand"));
		resultsLayout.Children.Add(theatersLayout);

		rewardsLayout = CreateSectionLayout("rewardsLayout", "SearchResultsViewModel.ShowRewardResults");
		rewardsLayout.Children.Add(CreateDivider(new Thickness(0, 20, 0, 20)));
		rewardsLayout.Children.Add(CreateSectionHeading("Rewards"));
		rewardsLayout.Children.Add(CreateResultsList("SearchResultsViewModel.RewardSearchResultsPreview", new DataTemplate(LoadRewardResultTemplate), false));
		rewardsLayout.Children.Add(CreateViewAllLabel("SearchResultsViewModel.ShowViewAllRewards", "SearchResultsViewModel.ViewAllRewardsCommand"));
		resultsLayout.Children.Add(rewardsLayout);

		contentPagesLayout = CreateSectionLayout("contentPagesLayout", "SearchResultsViewModel.ShowContentPageResults");
		contentPagesLayout.Children.Add(CreateDivider(new Thickness(0)));
		contentPagesLayout.Children.Add(CreateSectionHeading("Pages"));
		contentPagesLayout.Children.Add(CreateResultsList("SearchResultsViewModel.ContentPageSearchResultsPreview", new DataTemplate(LoadContentPageResultTemplate), false));
		contentPagesLayout.Children.Add(CreateViewAllLabel("SearchResultsViewModel.ShowViewAllContentPages", "SearchResultsViewModel.ViewAllContentPagesCommand"));
		resultsLayout.Children.Add(contentPagesLayout);

		citiesLayout = CreateSectionLayout("citiesLayout", "SearchResultsViewModel.ShowCityResults");
		citiesLayout.Children.Add(CreateDivider(new Thickness(0, 20, 0, 20)));
		citiesLayout.Children.Add(CreateSectionHeading("Cities"));
		citiesLayout.Children.Add(CreateResultsList("SearchResultsViewModel.CitySearchResultsPreview", new DataTemplate(LoadCityResultTemplate), true));
		citiesLayout.Children.Add(CreateViewAllLabel("SearchResultsViewModel.ShowViewAllCities", "SearchResultsViewModel.ViewAllCitiesCommand"));
		resultsLayout.Children.Add(citiesLayout);

		var emptyListLabel = new ThemeLabel
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center,
			LabelStyle = ThemeLabelStyle.BodyText
		};
		emptyListLabel.SetBinding(VisualElement.IsVisibleProperty, "SearchResultsViewModel.ShowEmptyListMessage");
		emptyListLabel.SetBinding(Label.TextProperty, "SearchResultsViewModel.EmptyListMessage");
		resultsLayout.Children.Add(emptyListLabel);

		resultsScrollView.Content = resultsLayout;
		rootGrid.Children.Add(resultsScrollView);

		Content = rootGrid;
	}

	VerticalStackLayout CreateSectionLayout(string styleId, string isVisiblePath)
	{
		var layout = new VerticalStackLayout
		{
			StyleId = styleId,
			VerticalOptions = LayoutOptions.Fill,
			Margin = new Thickness(0, 20, 0, 0)
		};
		// Binding visibility on the container hides the whole section with one flag rather than
		// one per child.
		layout.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
		return layout;
	}

	ThemeLabel CreateSectionHeading(string text)
	{
		return new ThemeLabel
		{
			LabelStyle = ThemeLabelStyle.SectionHeading,
			Text = text
		};
	}

	BoxView CreateDivider(Thickness margin)
	{
		var divider = new BoxView
		{
			Margin = margin,
			HeightRequest = 1,
			HorizontalOptions = LayoutOptions.Fill
		};
		// A missing "dividerStyle" key leaves the divider with a null style.
		divider.SetValue(VisualElement.StyleProperty, GetResource("dividerStyle"));
		return divider;
	}

	/// <summary>
	/// Items come from the bound source through the template, so a null source shows an empty list;
	/// fillVertically only adds vertical fill.
	/// </summary>
	VerticalStackLayout CreateResultsList(string itemsSourcePath, DataTemplate itemTemplate, bool fillVertically)
	{
		var list = new VerticalStackLayout { Margin = new Thickness(0, 10, 0, 0) };
		// Movies, theatres and cities pass true; rewards and pages pass false and keep the default
		// vertical options.
		if (fillVertically)
			list.VerticalOptions = LayoutOptions.Fill;
		list.SetBinding(BindableLayout.ItemsSourceProperty, itemsSourcePath);
		BindableLayout.SetItemTemplate(list, itemTemplate);
		return list;
	}

	ThemeLabel CreateViewAllLabel(string isVisiblePath, string commandPath)
	{
		var label = new ThemeLabel
		{
			Margin = new Thickness(0, 20, 0, 0),
			HorizontalOptions = LayoutOptions.End,
			LabelStyle = ThemeLabelStyle.CTAText,
			Text = "View All"
		};
		label.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
		var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		// The command path resolves against the inherited context, e.g.
		// "SearchResultsViewModel.ViewAllMoviesCommand".
		tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
		label.GestureRecognizers.Add(tap);
		return label;
	}

	object GetResource(string key)
	{
		// Page resources are checked before application resources, so a page-level key overrides
		// an app-wide one; an unknown key returns null, which leaves the property unset or fails
		// the cast where a converter is expected.
		if (Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}
}

/*
 * Builds the credit-history tab in code as a scrolling stack of sections whose visibility, text,
 * item lists and load-more buttons bind to view-model properties.
 */
using CommunityToolkit.Maui.Views;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieRewardsHistoryCreditTabView : TalvabexContentView<MovieRewardsHistoryCreditViewModel>
{
	public MovieRewardsHistoryCreditTabView()
	{
		this.InitializeComponent();
	}

	private void InitializeComponent()
	{
		MainScroll = new ScrollView { StyleId = "MainScroll" };

		MainStack = new VerticalStackLayout
		{
			StyleId = "MainStack",
			Margin = new Thickness(0, 20, 0, 0),
			Spacing = 10,
			HorizontalOptions = LayoutOptions.Fill
		};
		MainStack.SetAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("backgroundColor_1"), FindResource("backgroundColor_2"));

		// Header message
		var messageGrid = new Grid
		{
			Margin = new Thickness(20, 0, 20, 10),
			RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star) }
		};

		var messageTitleLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			HorizontalTextAlignment = TextAlignment.Center,
			TextType = TextType.Html
		};
		messageTitleLabel.SetBinding(Label.TextProperty, "CreditHistoryMessage.Title");
		messageTitleLabel.Style = (Style)FindResource("sectionHeaderStyle");
		messageGrid.Add(messageTitleLabel, 0, 0);

		var messageDescriptionLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			HorizontalTextAlignment = TextAlignment.Center,
			LineBreakMode = LineBreakMode.WordWrap
		};
		messageDescriptionLabel.SetBinding(Label.TextProperty, "CreditHistoryMessage.Description");
		messageDescriptionLabel.Style = (Style)FindResource("smallTextStyle");
		messageGrid.Add(messageDescriptionLabel, 0, 1);

		MainStack.Children.Add(messageGrid);

		// Upgrade offer
		var upgradeBorder = new Border { Margin = new Thickness(20) };
		upgradeBorder.SetBinding(VisualElement.IsVisibleProperty, "SubscriptionsMainVM.ShowUpgradeButton");
		upgradeBorder.Shadow = new Shadow
		{
			Brush = Brush.Black,
			Offset = new Point(6, 6),
			Radius = 6f,
			Opacity = 0.3f
		};

		var upgradeGrid = new Grid
		{
			Margin = new Thickness(20, 30, 20, 20),
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
			RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
			RowSpacing = 15
		};

		var logoImage = new Image
		{
			HorizontalOptions = LayoutOptions.Fill,
			HeightRequest = 60
		};
		logoImage.SetAppTheme<object>(Image.SourceProperty, FindResource("black_movie_club_logo"), FindResource("white_movie_club_logo"));
		logoImage.Aspect = Aspect.AspectFit;
		upgradeGrid.Add(logoImage, 0, 0);

		var upgradeLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			Text = "Upgrade your Experience with Movie Club.",
			Style = (Style)FindResource("smallTextStyle")
		};
		upgradeGrid.Add(upgradeLabel, 0, 1);

		var upgradeButton = new Button { Text = "Upgrade Now" };
		upgradeButton.SetBinding(Button.CommandProperty, "SubscriptionsMainVM.ChangeMembershipCommand");
		upgradeButton.Style = (Style)FindResource("primaryButtonStyle");
		upgradeGrid.Add(upgradeButton, 0, 2);

		upgradeBorder.Content = upgradeGrid;
		MainStack.Children.Add(upgradeBorder);

		// No credits message
		var noCreditsGrid = new Grid();
		noCreditsGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowNoCreditsMessage");
		noCreditsGrid.Margin = new Thickness(20);
		noCreditsGrid.RowSpacing = 20;
		noCreditsGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto));

		var noCreditsLabel = new Label
		{
			Text = "You haven’t earned any credits yet.",
			Style = (Style)FindResource("tl_BodyTextStyle"),
			FontSize = 18,
			HorizontalOptions = LayoutOptions.Center
		};
		Grid.SetRow(noCreditsLabel, 0);
		noCreditsGrid.Children.Add(noCreditsLabel);

		var earnCreditsLabel = new Label
		{
			Text = "To earn credits, please join Movie Club or redeem point for tickets",
			Style = (Style)FindResource("smallTextStyle"),
			HorizontalOptions = LayoutOptions.Fill
		};
		Grid.SetRow(earnCreditsLabel, 1);
		noCreditsGrid.Children.Add(earnCreditsLabel);

		MainStack.Children.Add(noCreditsGrid);

		// Upcoming credits
		UpcomingExpander = new Expander { StyleId = "UpcomingExpander" };
		UpcomingExpander.SetBinding(VisualElement.IsVisibleProperty, "ShowUpcomingCredits");

		var upcomingHeader = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(50)) },
			RowDefinitions = { new RowDefinition(GridLength.Auto) }
		};
		var upcomingHeaderLabel = new Label();
		upcomingHeaderLabel.SetBinding(Label.TextProperty, "UpcomingCreditsSectionHeader");
		upcomingHeaderLabel.FontSize = (double)FindResource("H3");
		upcomingHeaderLabel.FontAttributes = FontAttributes.Bold;
		upcomingHeader.Add(upcomingHeaderLabel, 0, 0);
		UpcomingExpanderImage = new Image { StyleId = "UpcomingExpanderImage" };
		upcomingHeader.Add(UpcomingExpanderImage, 1, 0);
		UpcomingExpander.Header = upcomingHeader;

		var upcomingContent = new VerticalStackLayout();
		var upcomingList = new VerticalStackLayout { Margin = new Thickness(0, 20, 0, 0) };
		upcomingList.SetBinding(BindableLayout.ItemsSourceProperty, "UpcomingCreditItems");
		BindableLayout.SetItemTemplate(upcomingList, new DataTemplate(CreateUpcomingCreditTemplate));
		upcomingContent.Children.Add(upcomingList);
		UpcomingExpander.Content = upcomingContent;

		MainStack.Children.Add(UpcomingExpander);

		// Available credits
		AvailExpander = new Expander { StyleId = "AvailExpander" };
		AvailExpander.SetBinding(VisualElement.IsVisibleProperty, "ShowAvailableCredits");

		var availHeader = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(50)) },
			RowDefinitions = { new RowDefinition(GridLength.Auto) }
		};
		var availHeaderLabel = new Label();
		availHeaderLabel.SetBinding(Label.TextProperty, "AvailableCreditsSectionHeader");
		availHeaderLabel.FontSize = (double)FindResource("H3");
		availHeaderLabel.FontAttributes = FontAttributes.Bold;
		availHeader.Add(availHeaderLabel, 0, 0);
		AvailExpanderImage = new Image { StyleId = "AvailExpanderImage" };
		availHeader.Add(AvailExpanderImage, 1, 0);
		AvailExpander.Header = availHeader;

		var availContent = new VerticalStackLayout();
		var availList = new VerticalStackLayout { Margin = new Thickness(0, 20, 0, 0) };
		availList.SetBinding(BindableLayout.ItemsSourceProperty, "AvailableCreditItems");
		BindableLayout.SetItemTemplate(availList, new DataTemplate(CreateAvailableCreditTemplate));
		availContent.Children.Add(availList);

		LoadMoreIndicator = new ActivityIndicator { StyleId = "LoadMoreIndicator" };
		LoadMoreIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
		LoadMoreIndicator.SetAppTheme<object>(ActivityIndicator.ColorProperty, FindResource("lanrovoRedColor"), FindResource("lightGray"));
		LoadMoreIndicator.IsRunning = true;
		availContent.Children.Add(LoadMoreIndicator);

		var availLoadMoreButton = new Button
		{
			Margin = new Thickness(0, 0, 0, 10),
			Text = "Load More",
			HeightRequest = 46,
			WidthRequest = 155
		};
		availLoadMoreButton.SetBinding(VisualElement.IsVisibleProperty, "ShowAvailLoadMore");
		availLoadMoreButton.SetBinding(Button.CommandProperty, "LoadMoreAvailableCreditsCommand");
		availLoadMoreButton.Style = (Style)FindResource("primaryButtonStyle");
		availContent.Children.Add(availLoadMoreButton);

		AvailExpander.Content = availContent;
		MainStack.Children.Add(AvailExpander);

		// Used credits
		UsedExpander = new Expander { StyleId = "UsedExpander" };
		UsedExpander.SetBinding(VisualElement.IsVisibleProperty, "ShowUsedCredits");

		var usedHeader = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(50)) },
			RowDefinitions = { new RowDefinition(GridLength.Auto) }
		};
		var usedHeaderLabel = new Label();
		usedHeaderLabel.SetBinding(Label.TextProperty, "UsedCreditsSectionHeader");
		usedHeaderLabel.FontSize = (double)FindResource("H3");
		usedHeaderLabel.FontAttributes = FontAttributes.Bold;
		usedHeader.Add(usedHeaderLabel, 0, 0);
		UsedExpanderImage = new Image { StyleId = "UsedExpanderImage" };
		usedHeader.Add(UsedExpanderImage, 1, 0);
		UsedExpander.Header = usedHeader;

		var usedContent = new VerticalStackLayout();
		var usedList = new VerticalStackLayout { Margin = new Thickness(0, 20, 0, 0) };
		usedList.SetBinding(BindableLayout.ItemsSourceProperty, "UsedCreditItems");
		BindableLayout.SetItemTemplate(usedList, new DataTemplate(CreateUsedCreditTemplate));
		usedContent.Children.Add(usedList);

		var usedLoadMoreButton = new Button
		{
			Margin = new Thickness(0, 10, 0, 10),
			Text = "Load More",
			HeightRequest = 46,
			WidthRequest = 155
		};
		usedLoadMoreButton.SetBinding(VisualElement.IsVisibleProperty, "ShowUsedLoadMore");
		usedLoadMoreButton.SetBinding(Button.CommandProperty, "LoadMoreUsedCreditsCommand");
		usedLoadMoreButton.Style = (Style)FindResource("primaryButtonStyle");
		usedContent.Children.Add(usedLoadMoreButton);

		UsedExpander.Content = usedContent;
		MainStack.Children.Add(UsedExpander);

		// Expired credits
		ExpiredExpander = new Expander { StyleId = "ExpiredExpander" };
		ExpiredExpander.SetBinding(VisualElement.IsVisibleProperty, "ShowExpiredCredits");

		var expiredHeader = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(50)) },
			RowDefinitions = { new RowDefinition(GridLength.Auto) }
		};
		var expiredHeaderLabel = new Label();
		expiredHeaderLabel.SetBinding(Label.TextProperty, "ExpiredCreditsSectionHeader");
		expiredHeaderLabel.FontSize = (double)FindResource("H3");
		expiredHeaderLabel.FontAttributes = FontAttributes.Bold;
		expiredHeader.Add(expiredHeaderLabel, 0, 0);
		ExpiredExpanderImage = new Image { StyleId = "ExpiredExpanderImage" };
		expiredHeader.Add(ExpiredExpanderImage, 1, 0);
		ExpiredExpander.Header = expiredHeader;

		var expiredContent = new VerticalStackLayout();
		var expiredList = new VerticalStackLayout { Margin = new Thickness(0, 20, 0, 0) };
		expiredList.SetBinding(BindableLayout.ItemsSourceProperty, "ExpiredCreditItems");
		BindableLayout.SetItemTemplate(expiredList, new DataTemplate(CreateExpiredCreditTemplate));
		expiredContent.Children.Add(expiredList);

		var expiredLoadMoreButton = new Button
		{
			Margin = new Thickness(0, 10, 0, 10),
			Text = "Load More",
			HeightRequest = 46,
			WidthRequest = 155
		};
		expiredLoadMoreButton.SetBinding(VisualElement.IsVisibleProperty, "ShowExpiredLoadMore");
		expiredLoadMoreButton.SetBinding(Button.CommandProperty, "LoadMoreExpiredCreditsCommand");
		expiredLoadMoreButton.Style = (Style)FindResource("primaryButtonStyle");
		expiredContent.Children.Add(expiredLoadMoreButton);

		ExpiredExpander.Content = expiredContent;
		MainStack.Children.Add(ExpiredExpander);

		MainScroll.Content = MainStack;
		Content = MainScroll;
	}

	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		// Falls back to application-wide resources, so a key missing from both dictionaries
		// returns null.
		Application.Current?.Resources.TryGetValue(key, out value);
		return value;
	}
}

/*
 * Builds the account dashboard card in code, binding labels, tap commands and section visibility
 * to view-model properties.
 */
using Lanrovo.Mobile.CustomElements;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class AccountDashboardView : TalvabexContentView
{
	/// <summary>
	/// Elements are assembled inside-out, and the finished card is attached to Content last.
	/// </summary>
	private void InitializeComponent()
	{
		var resources = Application.Current.Resources;

		dashboardAccount = this;
		if (StyleId == null) StyleId = "dashboardAccount";

		var cardBorder = new Border
		{
			Margin = new Thickness(0, 0, 0, 3),
			Padding = new Thickness(0),
			HorizontalOptions = LayoutOptions.Fill,
			StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(0, 0, 10, 10) },
			Shadow = new Shadow
			{
				Brush = Brush.Black,
				Offset = new Point(6, 6),
				Radius = 6f,
				Opacity = 0.3f,
			},
		};
		cardBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty,
			(Color)resources["cardBackgroundColor_1"],
			(Color)resources["cardBackgroundColor_2"]);

		var contentGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star)),
			RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star)),
		};
		var platinumBrush = new LinearGradientBrush { EndPoint = new Point(1, 1) };
		platinumBrush.GradientStops.Add(new GradientStop { Color = (Color)resources["mcp_GradientGray1"], Offset = 0f });
		platinumBrush.GradientStops.Add(new GradientStop { Color = (Color)resources["mcp_GradientGray2"], Offset = 0.6f });
		platinumBrush.GradientStops.Add(new GradientStop { Color = (Color)resources["mcp_GradientGray1"], Offset = 0.9f });
		var platinumTrigger = new DataTrigger(typeof(Grid))
		{
			Binding = new Binding("IsMCPTier"),
			Value = "True",
		};
		platinumTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundProperty, Value = platinumBrush });
		contentGrid.Triggers.Add(platinumTrigger);

		memberRewardsGrid = new Grid
		{
			StyleId = "memberRewardsGrid",
			Margin = new Thickness(10, 25, 10, 15),
			ColumnSpacing = 0,
			HorizontalOptions = LayoutOptions.Fill,
			VerticalOptions = LayoutOptions.Fill,
		};
		Grid.SetRow(memberRewardsGrid, 0);
		Grid.SetColumn(memberRewardsGrid, 0);
		memberRewardsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
		memberRewardsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
		memberRewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		memberRewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		memberRewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		memberRewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

		// Member header: avatar, name, program and status
		var memberHeaderGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto)),
			ColumnSpacing = 10,
			HorizontalOptions = LayoutOptions.Start,
			RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star)),
		};
		Grid.SetRow(memberHeaderGrid, 0);
		Grid.SetColumn(memberHeaderGrid, 0);

		var avatarImage = new Image
		{
			HeightRequest = 45,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center,
			WidthRequest = 45,
		};
		Grid.SetRow(avatarImage, 0);
		Grid.SetColumn(avatarImage, 0);
		avatarImage.SetValue(Image.SourceProperty, resources["member_dashboard_avatar"]);
		var avatarTap = new TapGestureRecognizer();
		avatarTap.SetBinding(TapGestureRecognizer.CommandProperty, "AvatarTappedCommand");
		avatarImage.GestureRecognizers.Add(avatarTap);
		memberHeaderGrid.Children.Add(avatarImage);

		var memberInfoStack = new VerticalStackLayout
		{
			HorizontalOptions = LayoutOptions.Start,
			Spacing = 2,
			VerticalOptions = LayoutOptions.Start,
		};
		Grid.SetRow(memberInfoStack, 0);
		Grid.SetColumn(memberInfoStack, 1);

		var memberLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
		};
		memberLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		memberLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.Header);
		memberLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.HeaderPlatinum);
		memberLabel.SetBinding(Label.TextProperty, "CustomerFullName");
		memberInfoStack.Children.Add(memberLabel);

		var memberDetailsStack = new HorizontalStackLayout
		{
			HorizontalOptions = LayoutOptions.Start,
			Spacing = 5,
			VerticalOptions = LayoutOptions.Start,
		};

		memberType = new DynamicThemeLabel
		{
			StyleId = "memberType",
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
		};
		memberType.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		memberType.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.MembershipDesc);
		memberType.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.MembershipDescPlatinum);
		memberType.SetBinding(Label.TextProperty, "DashProgramDisplayName");
		memberDetailsStack.Children.Add(memberType);

		memberStatus = new DynamicThemeLabel
		{
			StyleId = "memberStatus",
			FontSize = 11,
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
		};
		memberStatus.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		memberStatus.SetBinding(VisualElement.IsVisibleProperty, "HasStatusDetails");
		memberStatus.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.CTAText);
		memberStatus.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.CTATextPlatinum);
		memberStatus.SetBinding(Label.TextProperty, "CustomerAccountDashStatus");
		memberDetailsStack.Children.Add(memberStatus);

		memberInfoStack.Children.Add(memberDetailsStack);
		memberHeaderGrid.Children.Add(memberInfoStack);
		memberRewardsGrid.Children.Add(memberHeaderGrid);

		// Member QR code
		var qrCodeStack = new VerticalStackLayout
		{
			Margin = new Thickness(0, 0, 10, 0),
			HorizontalOptions = LayoutOptions.End,
			Spacing = 3,
		};
		Grid.SetRow(qrCodeStack, 0);
		Grid.SetColumn(qrCodeStack, 1);
		var qrCodeTap = new TapGestureRecognizer();
		qrCodeTap.SetBinding(TapGestureRecognizer.CommandProperty, "QRCodeSelectedCommand");
		qrCodeStack.GestureRecognizers.Add(qrCodeTap);

		var qrCodeContainer = new ContentView { AutomationId = "qrCode" };
		qrCodeView = new BarcodeGeneratorView
		{
			StyleId = "qrCodeView",
			HeightRequest = 27,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Start,
			WidthRequest = 27,
		};
		AutomationProperties.SetIsInAccessibleTree(qrCodeView, true);
		SemanticProperties.SetHint(qrCodeView, "Member QR Code");
		qrCodeView.SetValue(BarcodeGeneratorView.ForegroundColorProperty, Colors.Black);
		qrCodeView.SetValue(BarcodeGeneratorView.BackgroundColorProperty, Colors.White);
		qrCodeView.SetValue(BarcodeGeneratorView.FormatProperty, BarcodeFormat.QrCode);
		qrCodeView.SetBinding(BarcodeGeneratorView.ValueProperty, "CustomerId");
		qrCodeContainer.Content = qrCodeView;
		qrCodeStack.Children.Add(qrCodeContainer);

		var memberIdLabel = new DynamicThemeLabel
		{
			FontSize = 11,
			HorizontalOptions = LayoutOptions.Center,
			Text = "Member ID",
			VerticalOptions = LayoutOptions.Center,
		};
		memberIdLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		memberIdLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.MembershipDesc);
		memberIdLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.MembershipDescPlatinum);
		qrCodeStack.Children.Add(memberIdLabel);
		memberRewardsGrid.Children.Add(qrCodeStack);

		// Showtime countdown
		ShowtimeCountDownView = new TalvabexCountDownView
		{
			StyleId = "ShowtimeCountDownView",
			Margin = new Thickness(0, 0, 0, 10),
			HorizontalOptions = LayoutOptions.Center,
			IsVisible = false,
		};
		Grid.SetRow(ShowtimeCountDownView, 1);
		Grid.SetColumn(ShowtimeCountDownView, 0);
		Grid.SetColumnSpan(ShowtimeCountDownView, 2);
		ShowtimeCountDownView.SetValue(TalvabexCountDownView.CountDownCompletedMessageProperty, "Your Tickets and More for Today");
		ShowtimeCountDownView.SetBinding(TalvabexCountDownView.CountDownShowtimesProperty, "CountDownViewModel.ConfirmedShowtimes");
		ShowtimeCountDownView.SetValue(TalvabexCountDownView.CountingDownMessageProperty, "Until Showtime");
		ShowtimeCountDownView.SetValue(TalvabexCountDownView.HourLabelProperty, "hr");
		ShowtimeCountDownView.SetValue(TalvabexCountDownView.MinuteLabelProperty, "min");
		ShowtimeCountDownView.SetValue(TalvabexCountDownView.MinutesToDisplayMessageAfterCountDownProperty, 20);
		ShowtimeCountDownView.SetBinding(TalvabexCountDownView.TimerElapsedIntervalProperty, "CountDownViewModel.TimerElapsedInterval");
		var countDownTap = new TapGestureRecognizer();
		countDownTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleRewardsPanelCommand");
		ShowtimeCountDownView.GestureRecognizers.Add(countDownTap);
		memberRewardsGrid.Children.Add(ShowtimeCountDownView);

		// Rewards panel toggle
		toggleLayout = new VerticalStackLayout
		{
			StyleId = "toggleLayout",
			Padding = new Thickness(0, 15, 0, 0),
			HorizontalOptions = LayoutOptions.Fill,
			MinimumHeightRequest = 50,
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(toggleLayout, 2);
		Grid.SetColumn(toggleLayout, 0);
		Grid.SetColumnSpan(toggleLayout, 2);
		var toggleTap = new TapGestureRecognizer();
		toggleTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleRewardsPanelCommand");
		toggleLayout.GestureRecognizers.Add(toggleTap);

		ExpandedRewardsImage = new Image
		{
			StyleId = "ExpandedRewardsImage",
			AutomationId = "ExpandedRewards",
			HorizontalOptions = LayoutOptions.Center,
			MinimumHeightRequest = 50,
		};
		toggleLayout.Children.Add(ExpandedRewardsImage);
		memberRewardsGrid.Children.Add(toggleLayout);

		// Rewards panel
		layoutRewards = new VerticalStackLayout
		{
			StyleId = "layoutRewards",
			HorizontalOptions = LayoutOptions.Fill,
			MinimumHeightRequest = 10,
		};
		Grid.SetRow(layoutRewards, 3);
		Grid.SetColumn(layoutRewards, 0);
		Grid.SetColumnSpan(layoutRewards, 2);
		layoutRewards.SetBinding(VisualElement.IsVisibleProperty, "ShowAccountItems");

		var accountItemsStack = new VerticalStackLayout();

		gridAccountItems = new Grid
		{
			StyleId = "gridAccountItems",
			HorizontalOptions = LayoutOptions.Fill,
			RowSpacing = 10,
			VerticalOptions = LayoutOptions.Fill,
		};
		gridAccountItems.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		gridAccountItems.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		gridAccountItems.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
		gridAccountItems.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
		gridAccountItems.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
		gridAccountItems.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

		// Points
		PointStack = new VerticalStackLayout
		{
			StyleId = "PointStack",
			HorizontalOptions = LayoutOptions.Center,
			Spacing = 10,
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(PointStack, 0);
		Grid.SetColumn(PointStack, 0);
		var historyTap = new TapGestureRecognizer();
		historyTap.SetBinding(TapGestureRecognizer.CommandProperty, "HistorySelectedCommand");
		PointStack.GestureRecognizers.Add(historyTap);

		var rewardsPointsLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Center,
		};
		rewardsPointsLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		rewardsPointsLabel.LabelStyle = ThemeLabelStyle.DashboardTitle;
		rewardsPointsLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.DashboardTitle);
		rewardsPointsLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.DashboardTitlePlatinum);
		rewardsPointsLabel.SetBinding(Label.TextProperty, "PointsAvailableString");
		PointStack.Children.Add(rewardsPointsLabel);

		var rewardsPointsTitleLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			Text = "Points",
			VerticalOptions = LayoutOptions.Center,
		};
		rewardsPointsTitleLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		rewardsPointsTitleLabel.LabelStyle = ThemeLabelStyle.DashboardDescription;
		rewardsPointsTitleLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.DashboardDescription);
		rewardsPointsTitleLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.DashboardDescriptionPlatinum);
		PointStack.Children.Add(rewardsPointsTitleLabel);
		gridAccountItems.Children.Add(PointStack);

		// Rewards
		var rewardsStack = new VerticalStackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Spacing = 10,
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(rewardsStack, 0);
		Grid.SetColumn(rewardsStack, 1);
		var rewardsTap = new TapGestureRecognizer();
		rewardsTap.SetBinding(TapGestureRecognizer.CommandProperty, "RewardsSelectedCommand");
		rewardsStack.GestureRecognizers.Add(rewardsTap);

		var rewardsCouponCountLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Center,
		};
		rewardsCouponCountLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		rewardsCouponCountLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.DashboardTitle);
		rewardsCouponCountLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.DashboardTitlePlatinum);
		rewardsCouponCountLabel.SetBinding(Label.TextProperty, "TotalRedeemedRewardsCountString");
		rewardsStack.Children.Add(rewardsCouponCountLabel);

		var rewardsCouponTitleLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			Text = "Rewards",
			VerticalOptions = LayoutOptions.Center,
		};
		rewardsCouponTitleLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		rewardsCouponTitleLabel.LabelStyle = ThemeLabelStyle.DashboardDescription;
		rewardsCouponTitleLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.DashboardDescription);
		rewardsCouponTitleLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.DashboardDescriptionPlatinum);
		rewardsStack.Children.Add(rewardsCouponTitleLabel);
		gridAccountItems.Children.Add(rewardsStack);

		// Credits
		var creditsStack = new VerticalStackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Spacing = 10,
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(creditsStack, 0);
		Grid.SetColumn(creditsStack, 2);
		var passesTap = new TapGestureRecognizer();
		passesTap.SetBinding(TapGestureRecognizer.CommandProperty, "PassesSelectedCommand");
		creditsStack.GestureRecognizers.Add(passesTap);

		var ticketCreditsCountLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Center,
		};
		ticketCreditsCountLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		ticketCreditsCountLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.DashboardTitle);
		ticketCreditsCountLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.DashboardTitlePlatinum);
		ticketCreditsCountLabel.SetBinding(Label.TextProperty, "PassesAvailableString");
		creditsStack.Children.Add(ticketCreditsCountLabel);

		var ticketCreditsTitleLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Center,
			Text = "Credits",
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(ticketCreditsTitleLabel, 1);
		Grid.SetColumn(ticketCreditsTitleLabel, 2);
		ticketCreditsTitleLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		ticketCreditsTitleLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.DashboardDescription);
		ticketCreditsTitleLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.DashboardDescriptionPlatinum);
		creditsStack.Children.Add(ticketCreditsTitleLabel);
		gridAccountItems.Children.Add(creditsStack);

		// Tickets
		var ticketsStack = new VerticalStackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Spacing = 10,
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(ticketsStack, 0);
		Grid.SetColumn(ticketsStack, 3);
		var ticketsTap = new TapGestureRecognizer();
		ticketsTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowYourTicketsCommand");
		ticketsStack.GestureRecognizers.Add(ticketsTap);

		var passesCountLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(passesCountLabel, 0);
		Grid.SetColumn(passesCountLabel, 3);
		passesCountLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		passesCountLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.DashboardTitle);
		passesCountLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.DashboardTitlePlatinum);
		passesCountLabel.SetBinding(Label.TextProperty, "TicketsAvailableString");
		ticketsStack.Children.Add(passesCountLabel);

		var passesTitleLabel = new DynamicThemeLabel
		{
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			Text = "Tickets",
			VerticalOptions = LayoutOptions.Center,
		};
		Grid.SetRow(passesTitleLabel, 1);
		Grid.SetColumn(passesTitleLabel, 3);
		passesTitleLabel.SetBinding(DynamicThemeLabel.IsSelectedProperty, "IsMCPTier");
		passesTitleLabel.SetValue(DynamicThemeLabel.NormalLabelStyleProperty, ThemeLabelStyle.DashboardDescription);
		passesTitleLabel.SetValue(DynamicThemeLabel.SelectedLabelStyleProperty, ThemeLabelStyle.DashboardDescriptionPlatinum);
		ticketsStack.Children.Add(passesTitleLabel);
		gridAccountItems.Children.Add(ticketsStack);

		// Expiration messages
		layoutMessages = new VerticalStackLayout
		{
			StyleId = "layoutMessages",
			Padding = new Thickness(15, 10, 0, 5),
			IsVisible = true,
			VerticalOptions = LayoutOptions.Fill,
		};
		Grid.SetRow(layoutMessages, 1);
		Grid.SetColumn(layoutMessages, 0);
		Grid.SetColumnSpan(layoutMessages, 4);

		var messageRepeater = new RepeaterView();
		messageRepeater.SetValue(FlexLayout.DirectionProperty, FlexDirection.Column);
		messageRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "ExpirationMessages");
		var messageTemplateLoader = new ExpirationMessageTemplateLoader();
		var messageTemplate = new DataTemplate(messageTemplateLoader.LoadDataTemplate);
		messageTemplateLoader.parentValues = new object[]
		{
			messageTemplate, messageRepeater, layoutMessages, gridAccountItems, accountItemsStack,
			layoutRewards, memberRewardsGrid, contentGrid, cardBorder, this,
		};
		messageTemplateLoader.root = this;
		messageRepeater.SetValue(RepeaterView.ItemTemplateProperty, messageTemplate);
		layoutMessages.Children.Add(messageRepeater);
		gridAccountItems.Children.Add(layoutMessages);
		accountItemsStack.Children.Add(gridAccountItems);

		// Account sections
		var sectionsStack = new VerticalStackLayout();
		sectionsStack.SetBinding(VisualElement.IsVisibleProperty,
			new Binding("ShowTryAgain", converter: (IValueConverter)resources["InvertedBool"]));

		var ticketView = new TicketsForTodaySectionTemplate();
		ticketView.SetBinding(VisualElement.IsVisibleProperty, "DisplayYourTickets");
		sectionsStack.Children.Add(ticketView);

		var couponView = new YourCouponRewardsSectionTemplate();
		couponView.SetBinding(VisualElement.IsVisibleProperty, "ShowCouponRewards");
		sectionsStack.Children.Add(couponView);

		var giftCardView = new YourGiftCardsSectionTemplate();
		giftCardView.SetBinding(VisualElement.IsVisibleProperty, "ShowGiftCards");
		sectionsStack.Children.Add(giftCardView);

		var passesView = new YourPassesSectionTemplate();
		passesView.SetBinding(VisualElement.IsVisibleProperty, "ShowDFBPasses");
		sectionsStack.Children.Add(passesView);
		accountItemsStack.Children.Add(sectionsStack);

		// Retry view
		var tryAgainStack = new VerticalStackLayout
		{
			VerticalOptions = LayoutOptions.Fill,
			HorizontalOptions = LayoutOptions.Fill,
		};
		tryAgainStack.SetBinding(VisualElement.IsVisibleProperty, "ShowTryAgain");

		SectionTryAgainView = new SectionTryAgainView
		{
			StyleId = "SectionTryAgainView",
			VerticalOptions = LayoutOptions.Fill,
			HorizontalOptions = LayoutOptions.Center,
			Margin = new Thickness(0, 20),
		};
		tryAgainStack.Children.Add(SectionTryAgainView);
		accountItemsStack.Children.Add(tryAgainStack);

		layoutRewards.Children.Add(accountItemsStack);
		memberRewardsGrid.Children.Add(layoutRewards);
		contentGrid.Children.Add(memberRewardsGrid);
		cardBorder.Content = contentGrid;
		Content = cardBorder;
	}
}

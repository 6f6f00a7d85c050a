/*
 * Builds the watch list page's view tree in code, binding the header, the empty-list hint, the
 * prompt and the grouped list to the view model.
 */
#pragma warning disable

namespace Lanrovo.Mobile.Views;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Lanrovo.Mobile.ViewModels;


public partial class WatchListPage : TalvabexContentPage<WatchListViewModel>
{
	/// <summary>
	/// FindResource checks the page's resources, then the application's, and throws
	/// KeyNotFoundException if neither has the key; the header and the empty hint share row 0, and
	/// their bindings pick which one shows.
	/// </summary>
	[MemberNotNull("headingStack")]
	[MemberNotNull("dismissiblePushNotificationPromptView")]
	[MemberNotNull("wlCollectionView")]
	private void InitializeComponent()
	{
		object FindResource(string key)
		{
			if (Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}

		var scrollView = new ScrollView();
		var heading = new VerticalStackLayout();
		var promptView = new DismissiblePushNotificationPromptView();
		var watchListView = new CollectionView();

		var nameScope = NameScope.GetNameScope(this) as NameScope ?? new NameScope();
		NameScope.SetNameScope(this, nameScope);
		((INameScope)nameScope).RegisterName("headingStack", heading);
		if (heading.StyleId == null)
			heading.StyleId = "headingStack";
		((INameScope)nameScope).RegisterName("dismissiblePushNotificationPromptView", promptView);
		if (promptView.StyleId == null)
			promptView.StyleId = "dismissiblePushNotificationPromptView";
		((INameScope)nameScope).RegisterName("wlCollectionView", watchListView);
		if (watchListView.StyleId == null)
			watchListView.StyleId = "wlCollectionView";
		this.headingStack = heading;
		this.dismissiblePushNotificationPromptView = promptView;
		this.wlCollectionView = watchListView;

		heading.HorizontalOptions = LayoutOptions.Fill;

		var grid = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
			RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) }
		};

		// Header shown when the list has movies
		var headerStack = new VerticalStackLayout();
		Grid.SetRow(headerStack, 0);
		Grid.SetColumn(headerStack, 0);
		headerStack.Margin = new Thickness(20, 0, 20, 20);
		headerStack.SetAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("backgroundColor_1"), FindResource("backgroundColor_2"));
		headerStack.SetBinding(VisualElement.IsVisibleProperty, nameof(WatchListViewModel.ShowHeader));
		headerStack.Spacing = 10;

		var headerTitleLabel = new Label();
		headerTitleLabel.SetValue(VisualElement.StyleProperty, FindResource("sectionHeaderStyle"));
		headerTitleLabel.SetBinding(Label.TextProperty, nameof(WatchListViewModel.HeaderTitle));
		headerStack.Add(headerTitleLabel);

		var headerDescLabel = new Label();
		headerDescLabel.Margin = new Thickness(0, 0, 0, 20);
		headerDescLabel.SetValue(VisualElement.StyleProperty, FindResource("bodyTextStyle"));
		headerDescLabel.SetBinding(Label.TextProperty, nameof(WatchListViewModel.HeaderDesc));
		headerStack.Add(headerDescLabel);
		grid.Add(headerStack);

		// Hint shown when the list is empty
		var emptyListStack = new VerticalStackLayout();
		Grid.SetRow(emptyListStack, 0);
		Grid.SetColumn(emptyListStack, 0);
		emptyListStack.Margin = new Thickness(20, 0, 20, 20);
		emptyListStack.SetAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("backgroundColor_1"), FindResource("backgroundColor_2"));
		emptyListStack.SetBinding(VisualElement.IsVisibleProperty, nameof(WatchListViewModel.ShowEmptyListInfo));
		emptyListStack.Spacing = 10;

		var emptyTitleLabel = new Label();
		emptyTitleLabel.SetValue(VisualElement.StyleProperty, FindResource("sectionHeaderStyle"));
		emptyTitleLabel.Text = "Movies You'd Like to Watch";
		emptyListStack.Add(emptyTitleLabel);

		var emptyTextLabel = new Label();
		emptyTextLabel.SetValue(VisualElement.StyleProperty, FindResource("bodyTextStyle"));
		emptyTextLabel.Text = "You don't have any movies in your list.";
		emptyListStack.Add(emptyTextLabel);

		var hintStack = new HorizontalStackLayout { Spacing = 4 };

		var tapLabel = new Label();
		tapLabel.SetValue(VisualElement.StyleProperty, FindResource("bodyTextStyle"));
		tapLabel.Text = "Tap the";
		hintStack.Add(tapLabel);

		var watchListImage = new Image { HeightRequest = 18 };
		watchListImage.SetAppTheme<object>(Image.SourceProperty, FindResource("watchListActiveImage_1"), FindResource("watchListActiveImage_2"));
		watchListImage.WidthRequest = 18;
		hintStack.Add(watchListImage);

		var addLabel = new Label();
		addLabel.SetValue(VisualElement.StyleProperty, FindResource("bodyTextStyle"));
		addLabel.Text = "to add them to your watch list.";
		hintStack.Add(addLabel);

		emptyListStack.Add(hintStack);
		grid.Add(emptyListStack);

		// Push notification prompt
		var promptContainer = new VerticalStackLayout();
		Grid.SetRow(promptContainer, 1);
		Grid.SetColumn(promptContainer, 0);
		promptContainer.Triggers.Add(new DataTrigger(typeof(VerticalStackLayout))
		{
			Binding = new Binding("DismissiblePushNotificationPromptViewModel") { TargetNullValue = "" },
			Value = "",
			Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
		});
		promptContainer.Triggers.Add(new DataTrigger(typeof(VerticalStackLayout))
		{
			Binding = new Binding("DismissiblePushNotificationPromptViewModel.ShowPrompt"),
			Value = "true",
			Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
		});
		promptContainer.Triggers.Add(new DataTrigger(typeof(VerticalStackLayout))
		{
			Binding = new Binding("DismissiblePushNotificationPromptViewModel.ShowPrompt"),
			Value = "false",
			Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
		});
		promptContainer.Add(promptView);
		grid.Add(promptContainer);

		heading.Add(grid);

		// Grouped watch list
		watchListView.HorizontalOptions = LayoutOptions.Fill;
		watchListView.IsGrouped = true;
		watchListView.Margin = new Thickness(20, 0, 20, 0);
		watchListView.SetBinding(ItemsView.ItemsSourceProperty, nameof(WatchListViewModel.GroupedWatchList));

		var itemTemplate = new DataTemplate();
		var itemTemplateLoader = new ItemTemplateLoader
		{
			_scope0 = nameScope,
			_scope1 = nameScope,
			_scope2 = nameScope,
			_scope3 = nameScope,
			_scope4 = nameScope,
			_scope5 = nameScope,
			_scope6 = nameScope,
			_scope7 = nameScope,
			_scope8 = nameScope,
			_scope9 = nameScope,
			_scope10 = nameScope,
			_scope11 = nameScope,
			_scope12 = nameScope,
			_scope13 = nameScope,
			_scope14 = nameScope,
			_scope15 = nameScope,
			_scope16 = nameScope,
			_scope17 = nameScope,
			_scope18 = nameScope,
			_scope19 = nameScope,
			_scope20 = nameScope,
			_scope21 = nameScope,
			_scope22 = nameScope,
			_scope23 = nameScope,
			_scope24 = nameScope,
			_scope25 = nameScope,
			_scope26 = nameScope,
			_scope27 = nameScope,
			_scope28 = nameScope,
			_scope29 = nameScope,
			_scope30 = nameScope,
			_scope31 = nameScope,
			_scope32 = nameScope,
			_scope33 = nameScope,
			_scope34 = nameScope,
			_scope35 = nameScope,
			_scope36 = nameScope,
			_scope37 = nameScope,
			_scope38 = nameScope,
			_scope39 = nameScope,
			_scope40 = nameScope,
			_scope41 = nameScope,
			_scope42 = nameScope,
			_scope43 = nameScope,
			_scope44 = nameScope,
			_scope45 = nameScope,
			_scope46 = nameScope,
			_scope47 = nameScope,
			_scope48 = nameScope,
			_scope49 = nameScope,
			_scope50 = nameScope,
			_scope51 = nameScope,
			_scope52 = nameScope,
			_scope53 = nameScope,
			_scope54 = nameScope,
			_scope55 = nameScope,
			_scope56 = nameScope,
			_scope57 = nameScope,
			_scope58 = nameScope,
			_scope59 = nameScope,
			_scope60 = nameScope,
			_scope61 = nameScope,
			_scope62 = nameScope,
			_scope63 = nameScope,
			_scope64 = nameScope,
			_scope65 = nameScope,
			_scope66 = nameScope,
			_scope67 = nameScope,
			_scope68 = nameScope,
			_scope69 = nameScope,
			_scope70 = nameScope,
			_scope71 = nameScope,
			_scope72 = nameScope,
			_scope73 = nameScope,
			_scope74 = nameScope,
			_scope75 = nameScope,
			_scope76 = nameScope,
			_scope77 = nameScope,
			_scope78 = nameScope,
			_scope79 = nameScope,
			_scope80 = nameScope,
			_scope81 = nameScope,
			_scope82 = nameScope,
			_scope83 = nameScope,
			_scope84 = nameScope,
			_scope85 = nameScope,
			_scope86 = nameScope,
			_scope87 = nameScope,
			_scope88 = nameScope,
			_scope89 = nameScope,
			_scope90 = nameScope,
			_scope91 = nameScope,
			_scope92 = nameScope,
			_scope93 = nameScope,
			_scope94 = nameScope,
			_scope95 = nameScope,
			_scope96 = nameScope,
			_scope97 = nameScope,
			_scope98 = nameScope,
			_scope99 = nameScope,
			_scope100 = nameScope,
			_scope101 = nameScope,
			_scope102 = nameScope,
			_scope103 = nameScope,
			_scope104 = nameScope,
			_scope105 = nameScope,
			_scope106 = nameScope,
			_scope107 = nameScope,
			_scope108 = nameScope,
			_scope109 = nameScope,
			_scope110 = nameScope,
			_scope111 = nameScope,
			parentValues = new object[] { itemTemplate, watchListView, heading, scrollView, this },
			root = this
		};
		itemTemplate.LoadTemplate = itemTemplateLoader.LoadDataTemplate;
		watchListView.ItemTemplate = itemTemplate;

		var groupHeaderTemplate = new DataTemplate();
		var groupHeaderTemplateLoader = new GroupHeaderTemplateLoader
		{
			_scope0 = nameScope,
			_scope1 = nameScope,
			_scope2 = nameScope,
			_scope3 = nameScope,
			_scope4 = nameScope,
			_scope5 = nameScope,
			_scope6 = nameScope,
			_scope7 = nameScope,
			_scope8 = nameScope,
			_scope9 = nameScope,
			_scope10 = nameScope,
			_scope11 = nameScope,
			_scope12 = nameScope,
			_scope13 = nameScope,
			_scope14 = nameScope,
			_scope15 = nameScope,
			_scope16 = nameScope,
			_scope17 = nameScope,
			_scope18 = nameScope,
			_scope19 = nameScope,
			_scope20 = nameScope,
			_scope21 = nameScope,
			_scope22 = nameScope,
			_scope23 = nameScope,
			_scope24 = nameScope,
			_scope25 = nameScope,
			_scope26 = nameScope,
			_scope27 = nameScope,
			_scope28 = nameScope,
			_scope29 = nameScope,
			_scope30 = nameScope,
			_scope31 = nameScope,
			_scope32 = nameScope,
			_scope33 = nameScope,
			_scope34 = nameScope,
			_scope35 = nameScope,
			_scope36 = nameScope,
			_scope37 = nameScope,
			_scope38 = nameScope,
			_scope39 = nameScope,
			_scope40 = nameScope,
			_scope41 = nameScope,
			_scope42 = nameScope,
			_scope43 = nameScope,
			_scope44 = nameScope,
			_scope45 = nameScope,
			_scope46 = nameScope,
			_scope47 = nameScope,
			_scope48 = nameScope,
			_scope49 = nameScope,
			_scope50 = nameScope,
			_scope51 = nameScope,
			_scope52 = nameScope,
			_scope53 = nameScope,
			_scope54 = nameScope,
			_scope55 = nameScope,
			_scope56 = nameScope,
			_scope57 = nameScope,
			_scope58 = nameScope,
			_scope59 = nameScope,
			_scope60 = nameScope,
			_scope61 = nameScope,
			_scope62 = nameScope,
			_scope63 = nameScope,
			_scope64 = nameScope,
			_scope65 = nameScope,
			_scope66 = nameScope,
			_scope67 = nameScope,
			_scope68 = nameScope,
			_scope69 = nameScope,
			_scope70 = nameScope,
			_scope71 = nameScope,
			_scope72 = nameScope,
			_scope73 = nameScope,
			_scope74 = nameScope,
			_scope75 = nameScope,
			_scope76 = nameScope,
			_scope77 = nameScope,
			_scope78 = nameScope,
			_scope79 = nameScope,
			_scope80 = nameScope,
			_scope81 = nameScope,
			_scope82 = nameScope,
			_scope83 = nameScope,
			_scope84 = nameScope,
			_scope85 = nameScope,
			_scope86 = nameScope,
			_scope87 = nameScope,
			_scope88 = nameScope,
			_scope89 = nameScope,
			_scope90 = nameScope,
			_scope91 = nameScope,
			_scope92 = nameScope,
			_scope93 = nameScope,
			_scope94 = nameScope,
			_scope95 = nameScope,
			_scope96 = nameScope,
			_scope97 = nameScope,
			_scope98 = nameScope,
			_scope99 = nameScope,
			_scope100 = nameScope,
			_scope101 = nameScope,
			_scope102 = nameScope,
			_scope103 = nameScope,
			_scope104 = nameScope,
			_scope105 = nameScope,
			_scope106 = nameScope,
			_scope107 = nameScope,
			_scope108 = nameScope,
			_scope109 = nameScope,
			_scope110 = nameScope,
			_scope111 = nameScope,
			parentValues = new object[] { groupHeaderTemplate, watchListView, heading, scrollView, this },
			root = this
		};
		groupHeaderTemplate.LoadTemplate = groupHeaderTemplateLoader.LoadDataTemplate;
		watchListView.GroupHeaderTemplate = groupHeaderTemplate;

		heading.Add(watchListView);
		scrollView.Content = heading;
		this.Content = scrollView;
	}
}

/*
 * Builds the theater info card in code: a themed rounded border with a change-theatre link, an
 * image carousel, a favorite star and name, the address and description, and an arrow that shows
 * or hides a phone, email and map section. Each control binds to view-model paths by name, and
 * taps reach view-model commands through bindings. Theme-dependent values are resolved from
 * resource keys while the tree is built, so every key must exist by then.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Converters;

namespace Lanrovo.Mobile.Views;

public partial class TheaterInfoView : TalvabexContentView<TheaterInfoViewModel>
{
    /// <summary>
    /// Controls kept as fields so other members can reach them; MapStack is left empty here and
    /// sits in row 1 of the expanded grid, across both columns.
    /// </summary>
    private Border MainStack;
    private CarouselView theaterImagesCarousel;
    private IndicatorView indicatorView;
    private ThemeLabel TheaterName;
    private Label TheaterAddr;
    private Label TheaterDesc;
    private Image ExpandedInfoImage;
    private Grid ExpandedInfoStack;
    private Image phoneImage;
    private Label phoneNumber;
    private HorizontalStackLayout emailLayout;
    private Image emailImage;
    private Label emailLabel;
    private VerticalStackLayout MapStack;

    private void InitializeComponent()
    {
        Resources = new ResourceDictionary
        {
            { "boolToObjectConverter", new BoolToObjectConverter { TrueObject = "True", FalseObject = "False" } }
        };
        SetThemeResource(this, BackgroundColorProperty, "backgroundColor_1", "backgroundColor_2");

        MainStack = new Border
        {
            Margin = new Thickness(0, 0, 0, 10),
            TranslationY = -10,
            Padding = new Thickness(0),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10, 10, 10, 10) },
            Shadow = new Shadow
            {
                Brush = Brush.Black,
                Offset = new Point(6, 6),
                Radius = 6f,
                Opacity = 0.3f
            }
        };
        SetThemeResource(MainStack, BackgroundColorProperty, "cardBackgroundColor_1", "cardBackgroundColor_2");

        var content = new VerticalStackLayout { Spacing = 0 };

        var changeTheaterLabel = new ThemeLabel
        {
            Margin = new Thickness(20, 20, 0, 5),
            LabelStyle = ThemeLabelStyle.CTAText,
            Text = "Change Theatre"
        };
        changeTheaterLabel.GestureRecognizers.Add(CommandTap("ChangeTheaterCommand"));
        content.Children.Add(changeTheaterLabel);

        // Image carousel
        var imagesGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto) }
        };
        imagesGrid.SetBinding(IsVisibleProperty, "HasImages");

        indicatorView = new IndicatorView
        {
            Margin = new Thickness(0, 0, 0, 10),
            HorizontalOptions = LayoutOptions.Center,
            IndicatorSize = 7,
            VerticalOptions = LayoutOptions.End
        };
        Grid.SetRow(indicatorView, 0);
        SetThemeResource(indicatorView, IndicatorView.IndicatorColorProperty, "underlineColor", "lightGray");
        SetThemeResource(indicatorView, IndicatorView.SelectedIndicatorColorProperty, "lightGray", "darkWhite");

        theaterImagesCarousel = new CarouselView
        {
            HorizontalOptions = LayoutOptions.Fill,
            Loop = false,
            IndicatorView = indicatorView,
            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
            {
                SnapPointsAlignment = SnapPointsAlignment.Start,
                SnapPointsType = SnapPointsType.Mandatory
            },
            ItemTemplate = new DataTemplate(LoadTheaterImageTemplate)
        };
        Grid.SetRow(theaterImagesCarousel, 0);
        theaterImagesCarousel.SetBinding(ItemsView.ItemsSourceProperty, "TheaterImages");

        imagesGrid.Children.Add(theaterImagesCarousel);
        imagesGrid.Children.Add(indicatorView);
        content.Children.Add(imagesGrid);

        // Favorite star and theater name
        var nameGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) },
            ColumnSpacing = 10
        };
        nameGrid.SetBinding(View.MarginProperty, new Binding("HasImages", converter: new BoolToObjectConverter<Thickness>
        {
            FalseObject = new Thickness(20, 15, 20, 0),
            TrueObject = new Thickness(20, 25, 20, 0)
        }));
        nameGrid.GestureRecognizers.Add(CommandTap("ToggleFavoriteCommand"));

        var starImage = new Image
        {
            AutomationId = "starImage",
            HeightRequest = 20,
            WidthRequest = 20
        };
        Grid.SetRow(starImage, 0);
        Grid.SetColumn(starImage, 0);
        starImage.SetBinding(Image.SourceProperty, new Binding("IsFavorite", converter: (IValueConverter)FindResource("boolToObjectConverter")));
        starImage.Triggers.Add(new DataTrigger(typeof(Image))
        {
            Binding = new Binding("IsFavorite"),
            Value = "True",
            Setters = { ThemeSetter(Image.SourceProperty, "favoriteImage_1", "favoriteImage_2") }
        });
        starImage.Triggers.Add(new DataTrigger(typeof(Image))
        {
            Binding = new Binding("IsFavorite"),
            Value = "False",
            Setters = { ThemeSetter(Image.SourceProperty, "unfavoriteImage_1", "unfavoriteImage_2") }
        });
        nameGrid.Children.Add(starImage);

        TheaterName = new ThemeLabel
        {
            LabelStyle = ThemeLabelStyle.Header,
            LineBreakMode = LineBreakMode.TailTruncation,
            MaxLines = 3
        };
        Grid.SetRow(TheaterName, 0);
        Grid.SetColumn(TheaterName, 1);
        TheaterName.SetBinding(Label.TextProperty, "TheaterName");
        nameGrid.Children.Add(TheaterName);
        content.Children.Add(nameGrid);

        // Address and description
        TheaterAddr = new Label
        {
            Margin = new Thickness(20, 5, 20, 0),
            Style = (Style)FindResource("smallTextStyle")
        };
        TheaterAddr.SetBinding(Label.TextProperty, "FullAddress");
        content.Children.Add(TheaterAddr);

        TheaterDesc = new Label { Margin = new Thickness(20, 5, 20, 0) };
        TheaterDesc.SetBinding(IsVisibleProperty, "HasTheaterDesc");
        TheaterDesc.Style = (Style)FindResource("smallTextStyle");
        TheaterDesc.SetBinding(Label.TextProperty, "Theater.Description");
        content.Children.Add(TheaterDesc);

        // Expand toggle
        ExpandedInfoImage = new Image
        {
            Margin = new Thickness(10),
            HorizontalOptions = LayoutOptions.Fill
        };
        SetThemeResource(ExpandedInfoImage, Image.SourceProperty, "downArrowImage_1", "downArrowImage_2");
        var expandTap = new TapGestureRecognizer();
        expandTap.Tapped += OnExpandToggle;
        ExpandedInfoImage.GestureRecognizers.Add(expandTap);
        ExpandedInfoImage.Triggers.Add(new DataTrigger(typeof(Image))
        {
            Binding = new Binding("IsExpanded"),
            Value = "True",
            Setters = { ThemeSetter(Image.SourceProperty, "upArrowImage_1", "upArrowImage_2") }
        });
        content.Children.Add(ExpandedInfoImage);

        // Expanded info
        ExpandedInfoStack = new Grid
        {
            Margin = new Thickness(0),
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
            HorizontalOptions = LayoutOptions.Fill,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(50, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(50, GridUnitType.Star))
            }
        };
        ExpandedInfoStack.Triggers.Add(new DataTrigger(typeof(Grid))
        {
            Binding = new Binding("IsExpanded"),
            Value = "True",
            Setters = { new Setter { Property = IsVisibleProperty, Value = true } }
        });
        ExpandedInfoStack.Triggers.Add(new DataTrigger(typeof(Grid))
        {
            Binding = new Binding("IsExpanded"),
            Value = "False",
            Setters = { new Setter { Property = IsVisibleProperty, Value = false } }
        });

        var phoneLayout = new HorizontalStackLayout
        {
            Spacing = 2,
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(phoneLayout, 0);
        Grid.SetColumn(phoneLayout, 0);
        phoneLayout.SetBinding(IsVisibleProperty, "HasPhone");

        phoneImage = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 20
        };
        SetThemeResource(phoneImage, Image.SourceProperty, "phoneImage_1", "phoneImage_2");
        phoneImage.GestureRecognizers.Add(CommandTap("DialPhoneCommand"));
        phoneLayout.Children.Add(phoneImage);

        phoneNumber = new Label
        {
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = (Style)FindResource("phoneNumberStyle"),
            VerticalTextAlignment = TextAlignment.Center
        };
        phoneNumber.SetBinding(Label.TextProperty, "Theater.Phone");
        phoneNumber.GestureRecognizers.Add(CommandTap("DialPhoneCommand"));
        phoneLayout.Children.Add(phoneNumber);
        ExpandedInfoStack.Children.Add(phoneLayout);

        emailLayout = new HorizontalStackLayout
        {
            Spacing = 2,
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(emailLayout, 0);
        Grid.SetColumn(emailLayout, 1);
        emailLayout.SetBinding(IsVisibleProperty, "HasEmail");

        emailImage = new Image
        {
            HeightRequest = 20,
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 20
        };
        SetThemeResource(emailImage, Image.SourceProperty, "notificationOff_1", "notificationOff_2");
        emailImage.GestureRecognizers.Add(CommandTap("SendEmailCommand"));
        emailLayout.Children.Add(emailImage);

        emailLabel = new Label
        {
            HeightRequest = 20,
            Style = (Style)FindResource("emailStyle"),
            HorizontalOptions = LayoutOptions.Center,
            LineBreakMode = LineBreakMode.TailTruncation,
            VerticalTextAlignment = TextAlignment.Center,
            Padding = DeviceInfo.Platform == DevicePlatform.iOS
                ? new Thickness(0, 0, 10, 0)
                : DeviceInfo.Platform == DevicePlatform.Android
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness()
        };
        emailLabel.SetBinding(WidthRequestProperty, new Binding("Width", BindingMode.OneWay, source: emailLayout));
        emailLabel.SetBinding(Label.TextProperty, "Theater.Email");
        emailLabel.GestureRecognizers.Add(CommandTap("SendEmailCommand"));
        emailLayout.Children.Add(emailLabel);
        ExpandedInfoStack.Children.Add(emailLayout);

        MapStack = new VerticalStackLayout { Margin = new Thickness(0, 10, 0, 0) };
        Grid.SetRow(MapStack, 1);
        Grid.SetColumn(MapStack, 0);
        Grid.SetColumnSpan(MapStack, 2);
        ExpandedInfoStack.Children.Add(MapStack);

        content.Children.Add(ExpandedInfoStack);

        MainStack.Content = content;
        Content = MainStack;
    }

    private object FindResource(string key)
    {
        // Looks in the view's own dictionary first, then the application's; a key found in neither
        // throws, so construction fails instead of leaving a property unset.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        throw new KeyNotFoundException($"Resource '{key}' not found.");
    }

    private void SetThemeResource(BindableObject target, BindableProperty property, string lightKey, string darkKey)
    {
        // Both keys are resolved now; SetAppTheme switches between the two values when the theme
        // changes.
        target.SetAppTheme<object>(property, FindResource(lightKey), FindResource(darkKey));
    }

    private Setter ThemeSetter(BindableProperty property, string lightKey, string darkKey)
    {
        var setter = new Setter { Property = property };
        var themeBinding = new AppThemeBindingExtension
        {
            Light = FindResource(lightKey),
            Dark = FindResource(darkKey)
        };
        // A trigger setter holds one value, so an AppThemeBinding is produced and stored in it,
        // keeping trigger-set values theme-aware.
        setter.Value = ((IMarkupExtension<BindingBase>)themeBinding).ProvideValue(new SetterValueTarget(setter));
        return setter;
    }

    private static TapGestureRecognizer CommandTap(string commandPath)
    {
        var tap = new TapGestureRecognizer();
        // The path resolves against the inherited BindingContext.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        return tap;
    }

    /// <summary>
    /// Answers only IProvideValueTarget, with the setter as target, and returns null for any other
    /// service.
    /// </summary>
    private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
    {
        public SetterValueTarget(Setter setter)
        {
            TargetObject = setter;
        }

        public object TargetObject { get; }

        public object TargetProperty => null!;

        public object? GetService(Type serviceType) =>
            serviceType == typeof(IProvideValueTarget) ? this : null;
    }

    private async void OnExpandToggle(object? sender, TappedEventArgs e)
    {
        // The toggle in TheaterInfoView.xaml.cs flips the flag (driving the IsExpanded triggers) and
        // draws the map on expand; the local copy sets the rotation target to 180 when expanded or 0
        // when collapsed, over 300 ms.
        OnExpandToggle(sender, (EventArgs)e);
        // Read after the delegated call, so the rotation matches the state that call left.
        bool isExpanded = ViewModel.IsExpanded;

        await Task.WhenAll(
            ExpandedInfoImage.RotateTo(isExpanded ? 180 : 0, 300, Easing.SinInOut)
        );
    }
}

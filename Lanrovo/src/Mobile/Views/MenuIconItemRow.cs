/*
 * Shows an optional 40-wide icon and a label side by side. Both are bound to the row's own Text,
 * Icon and IsIconVisible properties, so values set on the row reach its parts whatever the row's
 * BindingContext is.
 */
namespace Lanrovo.Mobile.Views;

/// <summary>
/// A menu line with an icon before its text, such as a saved card with its brand; the page adds
/// the tap.
/// </summary>
public class MenuIconItemRow : ContentView
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuIconItemRow));
    public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(MenuIconItemRow));
    /// <summary>
    /// Defaults to true, so the icon shows unless a caller turns it off.
    /// </summary>
    public static readonly BindableProperty IsIconVisibleProperty = BindableProperty.Create(nameof(IsIconVisible), typeof(bool), typeof(MenuIconItemRow), true);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public bool IsIconVisible { get => (bool)GetValue(IsIconVisibleProperty); set => SetValue(IsIconVisibleProperty, value); }

    public MenuIconItemRow()
    {
        // With the fixed width, labels in a column of visible-icon rows start at the same
        // position. A hidden icon lets the label move left.
        var icon = new Image { WidthRequest = 40 };
        // source: this makes the binding read the row's Icon property instead of the inherited
        // binding context.
        icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon), source: this));
        icon.SetBinding(IsVisibleProperty, new Binding(nameof(IsIconVisible), source: this));
        var label = new Label { VerticalOptions = LayoutOptions.Center };
        label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        Content = new HorizontalStackLayout { Spacing = 10, Children = { icon, label } };
    }
}

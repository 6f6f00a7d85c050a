/*
 * A ThemeLabel that switches its LabelStyle between a selected style and a normal style.
 * IsSelected, SelectedLabelStyle and NormalLabelStyle each register ApplySelectedStyle as their
 * property-changed callback. A change to any of them therefore re-picks the style, whatever order
 * they are set in. The callback runs only when a value actually changes, so a label left at all
 * defaults never has LabelStyle assigned here.
 */
using Microsoft.Maui.Controls;
using static Microsoft.Maui.Controls.Application;

namespace Lanrovo.Mobile.CustomElements;
public class DynamicThemeLabel : ThemeLabel
{
  public bool IsSelected
  {
    get => (bool)GetValue(IsSelectedProperty);
    set => SetValue(IsSelectedProperty, value);
  }
  /// <summary>
  /// Defaults to false, so the normal style is picked once any of the three properties changes.
  /// </summary>
  public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(DynamicThemeLabel), false, BindingMode.TwoWay, null, (bindable, oldvalue, newvalue) => ((DynamicThemeLabel)bindable).ApplySelectedStyle());

  public ThemeLabelStyle SelectedLabelStyle
  {
    get => (ThemeLabelStyle)GetValue(SelectedLabelStyleProperty);
    set => SetValue(SelectedLabelStyleProperty, value);
  }
  public static readonly BindableProperty SelectedLabelStyleProperty = BindableProperty.Create(nameof(SelectedLabelStyle), typeof(ThemeLabelStyle), typeof(DynamicThemeLabel), ThemeLabelStyle.Default, BindingMode.TwoWay, null, (bindable, oldvalue, newvalue) => ((DynamicThemeLabel)bindable).ApplySelectedStyle());

  public ThemeLabelStyle NormalLabelStyle
  {
    get => (ThemeLabelStyle)GetValue(NormalLabelStyleProperty);
    set => SetValue(NormalLabelStyleProperty, value);
  }
  public static readonly BindableProperty NormalLabelStyleProperty = BindableProperty.Create(nameof(NormalLabelStyle), typeof(ThemeLabelStyle), typeof(DynamicThemeLabel), ThemeLabelStyle.Default, BindingMode.TwoWay, null, (bindable, oldvalue, newvalue) => ((DynamicThemeLabel)bindable).ApplySelectedStyle());

  public DynamicThemeLabel() : base()
  {
  }

  public void ApplySelectedStyle()
  {
    // Example: with IsSelected true and SelectedLabelStyle S, LabelStyle becomes S; setting
    // IsSelected to false switches it to NormalLabelStyle.
    LabelStyle = IsSelected ? SelectedLabelStyle : NormalLabelStyle;
  }
}

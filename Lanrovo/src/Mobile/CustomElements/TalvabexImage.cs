/*
 * An Image whose Source can follow a resource key. Setting DynamicResourceSource calls
 * SetDynamicResource on SourceProperty, so the image updates when that resource changes.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements;

public class TalvabexImage : Image
{
  public static readonly BindableProperty DynamicResourceSourceProperty =
              BindableProperty.Create(nameof(DynamicResourceSource), typeof(string), typeof(TalvabexImage), string.Empty);

  public string DynamicResourceSource
  {
    get => (string)GetValue(DynamicResourceSourceProperty);
    set => SetValue(DynamicResourceSourceProperty, value);
  }

  protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
  {
    base.OnPropertyChanged(propertyName);

    // Only this property name reacts. The default value never raises a change, so no dynamic
    // resource is set until a value is assigned.
    if (propertyName == nameof(DynamicResourceSource))
      SetDynamicResource(Image.SourceProperty, DynamicResourceSource);
  }
}

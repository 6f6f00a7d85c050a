using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements;

/// <summary>
/// ScrollView whose scrolling can be turned off, e.g. while a nested list scrolls instead.
/// </summary>
public class TalvabexScrollView : ScrollView
{
    public static readonly BindableProperty IsScrollEnabledProperty =
        BindableProperty.Create(nameof(IsScrollEnabled), typeof(bool), typeof(TalvabexScrollView), true);

    public TalvabexScrollView() : base()
    {
    }

    public bool IsScrollEnabled
    {
        get => (bool)GetValue(IsScrollEnabledProperty);
        set => SetValue(IsScrollEnabledProperty, value);
    }
}

using System.Windows.Input;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// A label that runs its Command when tapped (the theatre line opens the map, "Add to Calendar"
/// adds the showtime).
/// </summary>
public class ExtendedLabel : Label
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ExtendedLabel));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public ExtendedLabel()
    {
        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
        GestureRecognizers.Add(tap);
    }
}

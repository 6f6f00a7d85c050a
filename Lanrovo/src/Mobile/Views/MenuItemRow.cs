/*
 * Shows a padded label and runs Command on tap. Both come from the row's own bindable properties
 * through bindings with source: this.
 */
using System.Windows.Input;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// A menu line of the account screens: its text, and its command run on tap.
/// </summary>
public class MenuItemRow : ContentView
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItemRow));
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItemRow));

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

    public MenuItemRow()
    {
        var label = new Label { Padding = new Thickness(0, 20) };
        label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        var tap = new TapGestureRecognizer();
        // Bound rather than copied, so a command set or replaced after construction still reaches
        // the tap. A null command leaves the tap doing nothing.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
        // The recognizer is on the row itself, so a tap anywhere in the label's padded area
        // counts.
        GestureRecognizers.Add(tap);
        Content = label;
    }
}

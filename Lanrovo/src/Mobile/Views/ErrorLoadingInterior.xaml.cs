namespace Lanrovo.Mobile.Views;

/// <summary>
/// The inside of the load-error panels: the binding context's try-again header and help text and
/// its Try Again command.
/// </summary>
public partial class ErrorLoadingInterior : ContentView
{
    public ErrorLoadingInterior()
    {
        InitializeComponent();
    }
}

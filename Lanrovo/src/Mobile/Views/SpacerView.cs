namespace Lanrovo.Mobile.Views;

/// <summary>
/// Blank row for a SpacerViewModel in the theatre home list.
/// </summary>
public class SpacerView : ContentView
{
    public SpacerView()
    {
        HeightRequest = 20;
    }
}

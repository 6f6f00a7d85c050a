/*
 * Code-behind for a ContentView whose XAML content InitializeComponent loads at construction.
 */
namespace Lanrovo.Mobile.Views;

public partial class LoadingIndicatorViewTemplate : ContentView
{
    public LoadingIndicatorViewTemplate()
    {
        InitializeComponent();
    }
}

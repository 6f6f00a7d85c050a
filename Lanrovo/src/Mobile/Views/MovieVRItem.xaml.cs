/*
 * Code-behind for a reusable XAML content view that only loads its markup.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieVRItem : ContentView
{
    public MovieVRItem()
    {
        // Builds the controls declared in the paired XAML file.
        InitializeComponent();
    }
}

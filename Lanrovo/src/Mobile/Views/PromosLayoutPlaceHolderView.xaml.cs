/*
 * Code-behind for a MAUI content view; all its visible content is declared in the paired XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Maui.Skeleton;
using Maui.Skeleton.Animations;

namespace Lanrovo.Mobile.Views;

public partial class PromosLayoutPlaceHolderView : ContentView
{
    public PromosLayoutPlaceHolderView()
    {
        // Builds the XAML-declared children, so without this call the view renders empty.
        InitializeComponent();
    }
}

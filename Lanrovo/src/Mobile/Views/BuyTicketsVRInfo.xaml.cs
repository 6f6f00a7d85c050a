/*
 * Code-behind for a MAUI content view that only loads its XAML-defined layout.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsVRInfo : ContentView
{
    public BuyTicketsVRInfo()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind for an item template view whose constructor just loads its XAML-defined layout.
 */
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class InformationItemTemplate : ContentView
{
    public InformationItemTemplate()
    {
        InitializeComponent();
    }
}

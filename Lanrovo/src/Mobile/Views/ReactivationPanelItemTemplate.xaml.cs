/*
 * Code-behind for a MAUI content view whose layout comes from its XAML.
 */
using Lanrovo.Mobile.CustomElements;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class ReactivationPanelItemTemplate : ContentView
    {
        public ReactivationPanelItemTemplate()
        {
            // Builds the XAML-declared children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

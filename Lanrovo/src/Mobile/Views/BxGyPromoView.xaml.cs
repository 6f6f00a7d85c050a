/*
 * Code-behind for a MAUI content view whose layout is defined in XAML.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class BxGyPromoView : ContentView
    {
        public BxGyPromoView()
        {
            // Builds the child elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}

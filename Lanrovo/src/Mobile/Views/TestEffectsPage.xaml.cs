/*
 * MAUI content page whose constructor only builds its XAML-generated user interface.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class TestEffectsPage : ContentPage
    {
        public TestEffectsPage()
        {
            InitializeComponent();
        }
    }
}

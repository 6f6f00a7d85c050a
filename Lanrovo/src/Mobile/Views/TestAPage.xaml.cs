/*
 * MAUI content page whose constructor only loads its XAML-declared UI.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class TestAPage : ContentPage
    {
        public TestAPage ()
        {
            InitializeComponent ();
        }
    }
}

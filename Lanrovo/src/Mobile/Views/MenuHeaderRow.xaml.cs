/*
 * A ThemeLabel subclass whose compiled XAML markup is loaded when it is constructed.
 */
using Lanrovo.Mobile.CustomElements;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuHeaderRow : ThemeLabel
    {
        public MenuHeaderRow()
        {
            // Applies the values declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}

/*
 * A BoxView subclass whose settings come from its compiled XAML, applied when the constructor
 * runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeparatorLine : BoxView
    {
        public SeparatorLine()
        {
            // Loads the XAML-defined properties onto this instance.
            InitializeComponent();
        }
    }
}

/*
 * MAUI content view; its constructor builds the controls declared in paired XAML.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class CreditHistoryItemView : ContentView
    {
        public CreditHistoryItemView()
        {
            InitializeComponent();
        }
    }
}

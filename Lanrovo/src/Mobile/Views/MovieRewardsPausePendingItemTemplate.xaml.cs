/*
 * MAUI content view whose layout comes entirely from its paired XAML markup.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class MovieRewardsPausePendingItemTemplate : ContentView
    {
        public MovieRewardsPausePendingItemTemplate()
        {
            // Loads that markup; named elements exist only after this call.
            InitializeComponent();
        }
    }
}

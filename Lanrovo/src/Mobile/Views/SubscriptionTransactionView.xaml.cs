/*
 * Code-behind for a MAUI content view typed over TransactionViewModel; its constructor only loads
 * the view's XAML layout.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using FFImageLoading.Maui;
using FFImageLoading.Transformations;

using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Views {
    public partial class SubscriptionTransactionView : TalvabexContentView<TransactionViewModel> {
        public SubscriptionTransactionView() {
            // Creates the elements declared in the XAML, so it must run before code touches any
            // named element.
            this.InitializeComponent();
        }
    }
}

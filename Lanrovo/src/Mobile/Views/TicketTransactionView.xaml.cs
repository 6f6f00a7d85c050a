/*
 * Code-behind for a XAML view compiled at build time, typed to TicketMiniTransactionViewModel
 * through its generic base.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TicketTransactionView : TalvabexContentView<TicketMiniTransactionViewModel>
{
    public TicketTransactionView()
    {
        // Builds the controls declared in the matching XAML.
        InitializeComponent();
    }
}

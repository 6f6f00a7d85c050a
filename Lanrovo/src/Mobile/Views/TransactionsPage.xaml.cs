using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Purchase history (all orders, recurring payments or upcoming tickets, as the view model's
/// filter says), grouped by day under upcoming and past headers; more pages load near the end.
/// </summary>
public partial class TransactionsPage : TalvabexContentPage<TransactionsViewModel>
{
    public TransactionsPage()
    {
        InitializeComponent();
    }
}

using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The orders of one day in the purchase history, under that day's heading.
/// </summary>
public class GroupedTransactionsViewModel : TalvabexViewModel
{
    public GroupedTransactionsViewModel(DateTime groupDate)
    {
        GroupDate = groupDate.Date;
        GrpTransactions = new ObservableRangeCollection<TransactionViewModel>();
        MakeThreadSafe(GrpTransactions);
    }

    public DateTime GroupDate { get; }
    public ObservableRangeCollection<TransactionViewModel> GrpTransactions { get; }
    public string GroupDateText => GroupDate == DateTime.Today ? "Today" : GroupDate.FormatDate();

    /// <summary>
    /// Sorts the groups by day, earliest first.
    /// </summary>
    public static int CompareGroupDate(GroupedTransactionsViewModel x, GroupedTransactionsViewModel y)
        => x.GroupDate.CompareTo(y.GroupDate);
}

/*
 * Chooses between grouped-transaction and section-header views for orders page items, and an empty
 * template for any other item.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class OrdersPageTemplateSelector : ViewDataTemplateSelector
    {
        public OrdersPageTemplateSelector()
        {
            Register<GroupedTransactionsViewModel, GroupedTransactionView>();
            Register<SectionHeaderViewModel, SectionHeaderView>();
        }
    }
}

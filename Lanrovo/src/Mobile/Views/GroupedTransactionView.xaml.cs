/*
 * XAML view code-behind whose generic base is typed to GroupedTransactionsViewModel.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using System.Xml.XPath;

namespace Lanrovo.Mobile.Views;



public partial class GroupedTransactionView : CustomElements.TalvabexContentView<GroupedTransactionsViewModel>
{
	public GroupedTransactionView()
	{
		// Loads the paired XAML; named elements exist only after this call.
		InitializeComponent();
	}
}

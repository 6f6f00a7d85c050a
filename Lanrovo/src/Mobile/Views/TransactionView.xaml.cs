/*
 * Code-behind for a XAML view whose generic base class is typed to TransactionViewModel.
 */
using Lanrovo.Mobile.CustomElements;
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;

public partial class TransactionView : TalvabexContentView<TransactionViewModel>
{
	public TransactionView()
	{
        // Builds the controls declared in the matching XAML file.
        InitializeComponent();
    }
}

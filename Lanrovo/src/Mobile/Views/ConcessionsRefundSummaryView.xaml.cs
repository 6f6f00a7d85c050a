/*
 * Code-behind whose constructor only loads the view's XAML-defined layout.
 */
using Lanrovo.Mobile.Converters;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class ConcessionsRefundSummaryView : TalvabexContentView
{
	public ConcessionsRefundSummaryView()
	{
		// Creates the controls declared in the paired XAML file.
		InitializeComponent();
	}
}

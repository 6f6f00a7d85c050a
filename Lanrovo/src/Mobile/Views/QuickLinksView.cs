/*
 * Code-behind for a view typed on QuickLinksViewModel; its constructor only loads the layout
 * declared in XAML.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Lanrovo.Mobile.ViewModels;
using OptimizelySDK.Entity;

namespace Lanrovo.Mobile.Views;

public partial class QuickLinksView : TalvabexContentView<QuickLinksViewModel>
{
	public QuickLinksView()
	{
		InitializeComponent();
	}
}

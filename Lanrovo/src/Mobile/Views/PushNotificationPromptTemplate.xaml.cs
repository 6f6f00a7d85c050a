/*
 * Code-behind for a view typed on PushNotificationPromptViewModel through TalvabexContentView; it
 * adds no logic beyond building its layout.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace Lanrovo.Mobile.Views;

public partial class PushNotificationPromptTemplate : TalvabexContentView<PushNotificationPromptViewModel>
{
	public PushNotificationPromptTemplate()
	{
		// Creates the controls declared in this view's XAML markup.
		InitializeComponent();
	}
}

/*
 * Page code-behind whose constructor only builds the controls declared in its XAML markup.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class ForgotPasswordPage : TalvabexContentPage<ForgotPasswordViewModel>
{
	public ForgotPasswordPage()
	{
		InitializeComponent();
	}
}

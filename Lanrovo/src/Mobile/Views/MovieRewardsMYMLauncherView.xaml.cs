/*
 * A reusable content view whose constructor only loads its XAML-declared layout.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieRewardsMYMLauncherView : ContentView
{
	public MovieRewardsMYMLauncherView()
	{
		InitializeComponent();
	}
}

/*
 * Opens an external map at the bound theater's name and coordinates when the grid's map element is
 * tapped.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;
public partial class ShowtimeTheaterInfoTemplate : Grid
{
	public ShowtimeTheaterInfoTemplate()
	{
		InitializeComponent();
	}

	protected async void Map_Tapped(object sender, EventArgs e)
	{
		var vm = (ShowtimeTheaterInfoViewModel)BindingContext;
		try
		{
			await vm.OpenExternalMap(vm.Theater.Name, vm.Theater.Latitude, vm.Theater.Longitude);
		}
		catch (Exception ex)
		{
			// Failures become an alert, because an exception leaving an async void handler has no
			// caller to catch it.
			vm.HandleException(ex, "Error Launching Map", true, TalvabexViewModel.HandleExceptionType.ShowAlert);
		}
	}
}

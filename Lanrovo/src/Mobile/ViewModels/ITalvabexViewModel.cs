/*
 * Base contract for view models, built on property change notification: a tracer, a title and an
 * in-app message page name, members for setup, appearing, closing and stopping, a ShuttingDown
 * event, and search and notifications commands typed with CommunityToolkit.Mvvm's
 * IAsyncRelayCommand.
 */
using System;
using System.Threading.Tasks;
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
	public interface ITalvabexViewModel : System.ComponentModel.INotifyPropertyChanged
	{
		ITalvabexTracer Tracer { get; }

		string Title { get; }
		string InAppMessagePageName { get; }

		Task Initialize();

		void OnAppearing();
		event EventHandler ShuttingDown;
		Task<bool> Close();
		Task<bool> CloseForcefully();
		void Stop();

		/// <summary>
		/// Settable here, unlike the read-only version on ITalvabexTabViewModel.
		/// </summary>
		bool IsInitialized { get; set; }
		bool InModalNavigation { get; set; }

		IAsyncRelayCommand OmniSearchCommand { get; }
		IAsyncRelayCommand NotificationsCommand { get; }
	}
}
